/// <summary>
/// One road of a march route, between two neighbouring castles: Steps long, Step of them walked.
/// </summary>
public class CastlePath
{
	public string Origin;
	public string Terminal;
	public int Steps;
	public int Step;

	public CastlePath(string origin, string terminal, int steps, int step)
	{
		Origin = origin;
		Terminal = terminal;
		Steps = steps;
		Step = step;
	}

	public int LeftSteps
	{
		get { return Steps - Step; }
	}
}
