// Stand-in for the outside library Forward.Toolkit.WPF, which no registry serves: only the
// extension methods that RalviDorClient.App calls on itself.
using System;
using System.Windows;

namespace Forward.Toolkit.WPF.Extensions
{
    public static class ApplicationExtensions
    {
        /// <summary>
        /// Merges the resource dictionary at the given address into the application's resources.
        /// The client passes false for the toolkit's flag, so the stand-in always merges.
        /// </summary>
        public static void RegisterResource(this Application application, Uri source, bool replaceExisting)
        {
            application.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = source });
        }

        /// <summary>
        /// The toolkit registers its own control resources here; the stand-in has none.
        /// </summary>
        public static void InitializeAdditionalResources(this Application application)
        {
        }
    }
}
