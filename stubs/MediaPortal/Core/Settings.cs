// Stand-in for MediaPortal's Settings (the host program's XML settings file, config\MediaPortal.xml),
// written from the Chess plugin's calls only: sections of named entries; changes are written on Dispose.
using System;
using System.IO;
using System.Xml;

namespace MediaPortal.Profile
{
  public class Settings : IDisposable
  {
    string fileName;
    XmlDocument document = new XmlDocument();
    bool changed;

    public Settings(string fileName)
    {
      this.fileName = fileName;
      if (File.Exists(fileName)) document.Load(fileName);
      else document.AppendChild(document.CreateElement("profile"));
    }

    XmlNode Entry(string section, string entry)
    {
      return document.SelectSingleNode("/profile/section[@name='" + section + "']/entry[@name='" + entry + "']");
    }

    // "" for a missing entry
    public string GetValue(string section, string entry)
    {
      return GetValueAsString(section, entry, "");
    }

    public string GetValueAsString(string section, string entry, string strDefault)
    {
      XmlNode node = Entry(section, entry);
      return node == null ? strDefault : node.InnerText;
    }

    public void SetValue(string section, string entry, object value)
    {
      XmlNode node = Entry(section, entry);
      if (node == null)
      {
        XmlNode sectionNode = document.SelectSingleNode("/profile/section[@name='" + section + "']");
        if (sectionNode == null)
        {
          sectionNode = document.DocumentElement.AppendChild(document.CreateElement("section"));
          ((XmlElement)sectionNode).SetAttribute("name", section);
        }
        node = sectionNode.AppendChild(document.CreateElement("entry"));
        ((XmlElement)node).SetAttribute("name", entry);
      }
      node.InnerText = Convert.ToString(value);
      changed = true;
    }

    public void Dispose()
    {
      if (changed) document.Save(fileName);
    }
  }
}
