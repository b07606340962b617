public class CastleMoveVO : BaseVO
{
    public UserCastle userCastle;   // 返回用户的临时信息
    public bool moveSucc;           // 移动是否成功
    public int baseStatus;     // 城堡状态

    public VersusSideVO self;  // 自己

    public VersusSideVO rivalCastle;    // 城堡对立方

    //攻城参加的次数限制
    public int costLimit;

    // 以下是战斗结果
    public RewardBaseVO[] drop;
    public string rivalName;            // 对手名字
    
    public int eventLeftSecs;           // 活动剩余时间（s） 取值自服务端的环境变量
}
