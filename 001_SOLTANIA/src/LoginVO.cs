public class LoginVO:BaseVO
{
	public string naid;
	public string privetor_id;
	public string access_token;
    /// <summary>
    /// naid.world 给统计使用，别的地方尽量空缺起来
    /// </summary>
    public string uid;
}
