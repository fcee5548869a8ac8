// Stand-in for namespaces of the phone's SDK that the app's files import but take nothing from;
// each holds one of the SDK's types so that the import compiles. Not the phone's code.
namespace System.Windows.Ink
{
    public class Stroke
    {
    }
}

namespace System.Windows.Documents
{
    public class LineBreak
    {
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
    }
}
