// Stand-in for MediaPortal's Config (the host program's folders), written from the Chess plugin's calls only.
using System;
using System.Collections.Generic;
using System.IO;

namespace MediaPortal.Configuration
{
  public static class Config
  {
    public enum Dir
    {
      Config,
      Skin,
      Language,
      Plugins
    }

    static Dictionary<Dir, string> folders = new Dictionary<Dir, string>();

    // Points each folder at the one of its name below baseFolder: the host does so at its start
    // (with the folder of its exe), a test with a folder of its own.
    public static void SetFolders(string baseFolder)
    {
      foreach (Dir dir in Enum.GetValues(typeof(Dir)))
        folders[dir] = Path.Combine(baseFolder, dir.ToString().ToLower());
    }

    public static string GetFolder(Dir dir)
    {
      return folders[dir];
    }

    public static string GetFile(Dir dir, string fileName)
    {
      return Path.Combine(GetFolder(dir), fileName);
    }
  }
}
