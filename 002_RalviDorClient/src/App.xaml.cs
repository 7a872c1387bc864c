/*
 * Starts the WPF client. It logs unhandled exceptions from the UI dispatcher and the app domain,
 * and registers the current theme's colour and brush dictionary before startup completes. It then
 * picks the first window from the command line: the settings form when any argument contains
 * "-settings", the main window otherwise.
 */
namespace RalviDorClient
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Threading;

    using Forward.Toolkit.WPF.Extensions;

    using RalviDorClient.Settings;

    using SharedRalviDor;

    using Application = System.Windows.Application;

    public partial class App : SharedRalviDor.Application
    {
        public App()
        {
            // Both handlers are attached before InitializeComponent, so failures while loading the
            // application markup are logged too.
            this.DispatcherUnhandledException += OnDispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
            this.InitializeComponent();
            this.InitializeAdditionalResources();
        }

        private static void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // This only logs; e.Handled is left false, so WPF still treats the exception as
            // unhandled.
            ServiceSettings.LoggerWrite("НЕОБРАБОТАННОЕ UI-ИСКЛЮЧЕНИЕ: " + e.Exception);
        }

        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            ServiceSettings.LoggerWrite(
                "НЕОБРАБОТАННОЕ ИСКЛЮЧЕНИЕ. IsTerminating=" + e.IsTerminating + "; Exception=" + e.ExceptionObject);
        }

        public static new App Current
        {
            get
            {
                return (App)Application.Current;
            }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // The theme dictionary is registered before base.OnStartup raises Startup and the
            // startup window is built, so that window can find its brushes.
            this.ChangeTheme();
            base.OnStartup(e);
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // This is a substring match, so any argument containing "-settings" anywhere selects
            // the settings form.
            if (e.Args.Any(s => s.Contains("-settings")))
            {
                this.StartupUri = new Uri(@"Settings\ServiceSettingsForm.xaml", UriKind.Relative);
            }
            else
            {
                this.StartupUri = new Uri(@"MainWindow.xaml", UriKind.Relative);
            }
        }

        private void ChangeTheme()
        {
            this.RegisterResource(new Uri("Resources/" + CommonConfiguration.ThemeStyleName + "/Colours_Brushes.xaml", UriKind.RelativeOrAbsolute), false);
        }
    }
}
