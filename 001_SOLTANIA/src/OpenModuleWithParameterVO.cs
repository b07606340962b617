/// <summary>
/// Pairs a module key with a string parameter, both set through the constructor.
/// </summary>
public class OpenModuleWithParameterVO
{
    public string moduleKey;
    public string parameter;

    public OpenModuleWithParameterVO(string moduleKey, string parameter)
    {
        this.moduleKey = moduleKey;
        this.parameter = parameter;
    }
}
