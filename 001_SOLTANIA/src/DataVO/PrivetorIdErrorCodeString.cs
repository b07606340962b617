/*
 * Error codes (BaseVO.code) of UserService.signupPrivetor.
 */
namespace DataVO
{
	public enum PrivetorIdErrorCodeString
	{
		Exist = 1,
		EmailInvaild = 2,
	}
}
