using System.Collections.ObjectModel;
using System.Configuration;
using System.IO;
using System.Text;
using System.Xml.Linq;

namespace PLM.IXMEBEX.Utility
{
    /// <summary>
    /// Keeps the contextual help text. The help lines are read from TextHelp.csv and saved as the
    /// FlowDocument XAML in Documentation.xml that the help viewer shows; both files are in the
    /// BaseDirectory of the app settings, which must end with a path separator.
    /// </summary>
    public class ContextualHelpManager
    {
        public ObservableCollection<object> TextHelpLinesColl = new ObservableCollection<object>();

        private const string TextHelpFileName = "TextHelp.csv";
        private const string DocumentationFileName = "Documentation.xml";

        private string BaseDirectory
        {
            get { return ConfigurationManager.AppSettings.Get("BaseDirectory"); }
        }

        /// <summary>
        /// Refills TextHelpLinesColl with one line per non-empty file line: the text up to the
        /// first comma is the topic and the rest is the text, so the text may hold commas.
        /// </summary>
        public void ReadTextHelpFile()
        {
            TextHelpLinesColl.Clear();
            foreach (string fileLine in File.ReadAllLines(BaseDirectory + TextHelpFileName))
            {
                if (fileLine.Trim().Length == 0)
                {
                    continue;
                }
                int comma = fileLine.IndexOf(',');
                TextHelpLine helpLine = new TextHelpLine();
                helpLine.Topic = comma < 0 ? fileLine : fileLine.Substring(0, comma);
                helpLine.Text = comma < 0 ? "" : fileLine.Substring(comma + 1);
                TextHelpLinesColl.Add(helpLine);
            }
        }

        /// <summary>
        /// Writes the lines as a FlowDocument: each topic as a bold paragraph followed by its
        /// text as a paragraph. The file is overwritten and written as UTF-16.
        /// </summary>
        public void GenerateAndSaveTextHelpXAML()
        {
            XNamespace ns = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
            XElement rootElement = new XElement(ns + "FlowDocument");
            foreach (TextHelpLine helpLine in TextHelpLinesColl)
            {
                if (!string.IsNullOrEmpty(helpLine.Topic))
                {
                    rootElement.Add(new XElement(ns + "Paragraph", new XAttribute("FontWeight", "Bold"), helpLine.Topic));
                }
                rootElement.Add(new XElement(ns + "Paragraph", helpLine.Text));
            }
            StreamWriter streamWriter = new StreamWriter(BaseDirectory + DocumentationFileName, false, Encoding.Unicode);
            rootElement.Save(streamWriter, SaveOptions.None);
            streamWriter.Close();
        }
    }
}
