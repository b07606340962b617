/*
 * Game-logic result of a server reply (BaseVO.logicCode); 0 means no error.
 */
public enum ELogicCode
{
	NONE = 0,
	OK = 0,
	SUCCESS = 0,
	CITY_EVENT_END_ERROR = 1,
	CITY_EVENT_HIDE_ERROR = 2,
}
