namespace TfmCENet
{
	/// <summary>
	/// Abstract base class represents session configuration data
	/// </summary>
    public abstract class PtSessionCfg : PtBaseStruct
	{
	}
}
