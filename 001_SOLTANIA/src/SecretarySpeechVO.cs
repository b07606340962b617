using UnityEngine;


public class SecretarySpeechVO
{
    public int id;

    public int type;

    public int level;

    //  对应的触发名称
    public string trigger;

    // 在相同的触发名称中的优先级别
    public int priority;

    // 屏蔽掉的时间点 !符号放外边 ，写到配置表里具体点的数值来判定
    //  功能开启前的触发点，功能开启后均不出现
    public int fteFlag;

    // 台词内容
    public string content;

}
