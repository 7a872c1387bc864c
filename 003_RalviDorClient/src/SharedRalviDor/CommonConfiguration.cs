namespace SharedRalviDor
{
    /// <summary>
    /// Settings common to the exam applications.
    /// </summary>
    public static class CommonConfiguration
    {
        /// <summary>
        /// Folder under Resources that holds the theme's Colours_Brushes.xaml.
        /// </summary>
        public static string ThemeStyleName
        {
            get { return "Default"; }
        }
    }
}
