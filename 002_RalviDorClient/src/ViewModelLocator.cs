namespace RalviDorClient
{
    /// <summary>
    ///   This class provides an entry point for the bindings to the view models of the application.
    /// </summary>
    public class ViewModelLocator
    {
        /// <summary>
        /// Returns the shared instance so that all bindings use the same view model.
        /// </summary>
        public MainViewModel MainViewModel
        {
            get
            {
                return MainViewModel.Current;
            }
        }
    }
}
