/*
 * Empty DataContract base for view models; it adds nothing to ObservableObject.
 */
using System.Runtime.Serialization;

namespace Lornetro.Core
{
    [DataContract]
    public abstract class ViewModelBase : ObservableObject
    {
        public ViewModelBase()
        {
        }
    }
}
