using System.Reflection;
using System.Windows;
using System.Windows.Controls;

using Lornetro.Core;
using Lornetro.StoryShow.Models;
using System;

namespace Lornetro.StoryShow.ViewModels
{
    public class AboutViewModel : ViewModelBase
    {
        public AboutViewModel()
        {
            var assembly = Assembly.GetExecutingAssembly();
            var product = assembly.GetAttribute<AssemblyProductAttribute>();
            var copyright = assembly.GetAttribute<AssemblyCopyrightAttribute>();
            // The version is parsed from the assembly's full name, so it is the assembly version
            // and not a file or informational version attribute.
            var version = new AssemblyName(assembly.FullName).Version;

            Product = product.Product;
            Copyright = copyright.Copyright;
            Version = version.ToString();
        }

        public string Product { get; private set; }

        public string Copyright { get; private set; }

        public string Version { get; private set; }
    }
}
