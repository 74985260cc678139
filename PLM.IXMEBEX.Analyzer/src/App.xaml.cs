using System.Windows;

namespace PLM.IXMEBEX.Analyzer
{
    public partial class App : Application
    {
    }
}
