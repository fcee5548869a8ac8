/*
 * Static helpers create, find, update and delete pinned shell tiles. An existing tile is found by
 * matching its navigation URI against the active tiles.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Linq;

using Microsoft.Phone.Shell;

namespace Lornetro.Services
{
  public static class TileService
  {
    public static bool IsPinned(Uri uri)
    {
      var result = GetShellTile(uri);

      return (result != null);
    }

    public static void Pin(Uri uri, ShellTileData tileData)
    {
      ShellTile.Create(uri, tileData);
    }

    public static void UnPin(Uri uri)
    {
      var tile = GetShellTile(uri);

      if(tile != null)
      {
        tile.Delete();
      }
    }

    public static void UnPin(string id)
    {
      // Takes the first active tile whose navigation URI text contains id anywhere, not only one
      // whose URI matches exactly.
      var tile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains(id));

      if (tile != null)
      {
        tile.Delete();
      }
    }

    public static void UpdatePin(Uri uri, ShellTileData tileData)
    {
      var tile = GetShellTile(uri);

      // Updating or unpinning a tile that is not pinned does nothing.
      if (tile != null)
      {
        tile.Update(tileData);
      }
    }

    static ShellTile GetShellTile(Uri uri)
    {
      return ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri == uri);
    }
  }
}
