namespace SharedRalviDor
{
    /// <summary>
    /// Base class of the exam applications; App.xaml names it as its root element.
    /// </summary>
    public class Application : System.Windows.Application
    {
    }
}
