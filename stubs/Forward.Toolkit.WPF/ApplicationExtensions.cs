// Stand-in for the outside library Forward.Toolkit.WPF, which no registry serves: only the
// extension methods that RalviDorClient.App calls on itself.
using System;
using System.Linq;
using System.Windows;

namespace Forward.Toolkit.WPF.Extensions
{
    public static class ApplicationExtensions
    {
        /// <summary>
        /// Merges the resource dictionary at the given address into the application's resources.
        /// With replaceExisting, a dictionary merged before from the same address is taken out
        /// first.
        /// </summary>
        public static void RegisterResource(this Application application, Uri source, bool replaceExisting)
        {
            var merged = application.Resources.MergedDictionaries;
            if (replaceExisting)
            {
                foreach (var old in merged.Where(d => d.Source == source).ToList())
                {
                    merged.Remove(old);
                }
            }

            merged.Add(new ResourceDictionary { Source = source });
        }

        /// <summary>
        /// The toolkit registers its own control resources here; the stand-in has none.
        /// </summary>
        public static void InitializeAdditionalResources(this Application application)
        {
        }
    }
}
