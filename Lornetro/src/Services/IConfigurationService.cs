/*
 * Contract for loading and saving application settings held in isolated storage.
 */
using System.IO.IsolatedStorage;
using Microsoft.Phone.Controls;

namespace Lornetro.Services
{
  public interface IConfigurationService
  {
    void Load();
    void Save();

    IsolatedStorageSettings Settings { get; set; }
  }
}
