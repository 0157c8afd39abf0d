// Stand-in for MediaPortal's PluginIcons attribute: names the plugin's two icons, embedded in its assembly,
// that the host's plugin list shows (enabled and disabled). Written from the Chess plugin's calls only.
using System;

namespace MediaPortal.Util
{
  [AttributeUsage(AttributeTargets.Class)]
  public class PluginIconsAttribute : Attribute
  {
    public PluginIconsAttribute(string enabledResourceName, string disabledResourceName)
    {
      EnabledResourceName = enabledResourceName;
      DisabledResourceName = disabledResourceName;
    }

    public string EnabledResourceName { get; private set; }

    public string DisabledResourceName { get; private set; }
  }
}
