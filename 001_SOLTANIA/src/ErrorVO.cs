/// <summary>
/// Error payload that adds no members to BaseVO.
/// </summary>
public class ErrorVO : BaseVO
{
    //内容通过继承来的type和recode定义
    //BaseVO里定义了一些方法通过服务器通信获得的type和recode值返回一个相应的字符串
}
