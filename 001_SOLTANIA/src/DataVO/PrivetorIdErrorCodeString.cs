/*
 * Error codes (BaseVO.code) of UserService.signupPrivetor. They lie above ClientErrorType.FATAL_MAX, as
 * only such a failure of it reaches the sign-up view (ServerProxy.connectSuccessCallBack).
 */
namespace DataVO
{
	public enum PrivetorIdErrorCodeString
	{
		Exist = 10001,
		EmailInvaild = 10002,
	}
}
