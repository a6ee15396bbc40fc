using System.Windows;

namespace lr26
{
    /// <summary>
    /// Логика взаимодействия для App.xaml
    /// </summary>
    /// 
    public partial class App : Application
    {
        /// <summary>
        /// No startup logic; the first window comes from StartupUri in App.xaml.
        /// </summary>
        public App()
        {
            
        }
    }
}
