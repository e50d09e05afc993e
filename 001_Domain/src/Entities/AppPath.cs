/*
 * Builds the app's folder paths under the user's roaming and local data folders, nested by company
 * and product name. The cache folder is read from configuration instead.
 */
using System;
using System.IO;
using Domain.Entities;
using UnityEngine;

namespace Domain.Entities
{
  public static class AppPath
  {
    public static readonly string Roaming =
      Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
        Application.companyName,
        Application.productName);

    public static readonly string Local =
      Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
        Application.companyName,
        Application.productName);

    public static readonly string DefaultCache = Path.Combine(Local, "cache");

    public static readonly string ConfigPath = Path.Combine(Local, "config.json");
    
    /// <summary>
    /// Read from configuration on each access, unlike the fields above, which are fixed once when
    /// the type initializes.
    /// </summary>
    public static string Cache => Configuration.Value<string>(Cfg.FilesDomain);
  }
}
