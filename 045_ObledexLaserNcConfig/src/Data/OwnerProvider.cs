/*
 * A two-valued option, Default or TemplateParent, numbered 0 and 1.
 */
namespace Obledex.Laser.NcConfig.Data
{
	public enum OwnerProvider
	{
		Default,
		TemplateParent
	}
}
