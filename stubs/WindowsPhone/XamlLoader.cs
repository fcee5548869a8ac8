// Stand-in for the phone's XAML reader: Application.LoadComponent builds a page, control or app
// from the .xaml embedded in its assembly. The default xmlns maps to the System.Windows
// namespaces, clr-namespace: to that namespace; attributes set the property of that name where the
// type has one, Owner.Name calls the static Owner.SetName, events hook the root's method;
// {StaticResource}, {Binding} and {x:Null} are read. Not the phone's code; a plain replacement.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Markup;
using System.Xml.Linq;

namespace System.Windows
{
    internal sealed class XamlLoader
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        static readonly XNamespace Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        static readonly object Skip = new object();

        readonly object root;
        readonly Assembly local;
        readonly Dictionary<string, object> scope = new Dictionary<string, object>();
        readonly Stack<object> building = new Stack<object>();

        XamlLoader(object root, Assembly local)
        {
            this.root = root;
            this.local = local;
        }

        internal static void Load(object component, Uri uri)
        {
            // "/Assembly;component/path"
            var text = uri.OriginalString.TrimStart('/');
            var split = text.IndexOf(";component/", StringComparison.Ordinal);
            var assembly = Assembly.Load(text.Substring(0, split));
            var path = text.Substring(split + ";component/".Length);
            using (var stream = assembly.GetManifestResourceStream(path))
            {
                if (stream == null)
                    throw new XamlParseException("No XAML at " + uri);
                var loader = new XamlLoader(component, assembly);
                var element = component as FrameworkElement;
                if (element != null)
                    element.NameScope = loader.scope;
                loader.Fill(component, XElement.Load(stream));
            }
        }

        void Fill(object obj, XElement e)
        {
            building.Push(obj);
            foreach (var a in e.Attributes().Where(a => !a.IsNamespaceDeclaration))
                SetAttribute(obj, e, a);
            foreach (var child in e.Elements())
            {
                var name = child.Name.LocalName;
                var dot = name.IndexOf('.');
                if (dot > 0)
                    SetPropertyElement(obj, child, ResolveType(child.Name.Namespace, name.Substring(0, dot), true), name.Substring(dot + 1));
                else
                    AddContent(obj, Create(child), child);
            }
            if (!e.HasElements && !string.IsNullOrWhiteSpace(e.Value))
                AddContent(obj, e.Value.Trim(), e);
            building.Pop();
        }

        object Create(XElement e)
        {
            var type = ResolveType(e.Name.Namespace, e.Name.LocalName, true);
            object obj;
            if (type == typeof(DataTemplate))
            {
                // The template keeps its markup; each LoadContent builds it anew, in a namescope of its own.
                var markup = e.Elements().Single();
                var resources = building.ToArray();
                obj = new DataTemplate
                {
                    Build = () =>
                    {
                        var loader = new XamlLoader(root, local);
                        foreach (var r in Enumerable.Reverse(resources))
                            loader.building.Push(r);
                        var content = (DependencyObject)loader.Create(markup);
                        ((FrameworkElement)content).NameScope = loader.scope;
                        return content;
                    }
                };
            }
            else
            {
                obj = Activator.CreateInstance(type);
                Fill(obj, e);
            }
            var name = (string)e.Attribute(X + "Name");
            if (name != null)
                scope[name] = obj;
            return obj;
        }

        void SetAttribute(object obj, XElement e, XAttribute a)
        {
            if (a.Name.Namespace == X)
            {
                var element = obj as FrameworkElement;
                if (a.Name.LocalName == "Name" && element != null)
                    element.Name = a.Value;
                return;
            }
            var name = a.Name.LocalName;
            var dot = name.IndexOf('.');
            if (dot > 0)
            {
                var ns = a.Name.Namespace == XNamespace.None ? e.GetDefaultNamespace() : a.Name.Namespace;
                var owner = ResolveType(ns, name.Substring(0, dot), false);
                var setter = owner == null ? null : owner.GetMethod("Set" + name.Substring(dot + 1), BindingFlags.Public | BindingFlags.Static);
                if (setter != null)
                {
                    var attached = Value(a.Value, setter.GetParameters()[1].ParameterType);
                    if (attached != Skip)
                        setter.Invoke(null, new[] { obj, attached });
                }
                return;
            }
            var ev = obj.GetType().GetEvent(name);
            if (ev != null)
            {
                var method = root.GetType().GetMethod(a.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method == null)
                    throw new XamlParseException(root.GetType().Name + " has no method " + a.Value + " for " + name);
                ev.AddEventHandler(obj, Delegate.CreateDelegate(ev.EventHandlerType, root, method));
                return;
            }
            var property = obj.GetType().GetProperty(name);
            // An attribute naming no property of the type is skipped in this stub; Silverlight's
            // XAML parser throws a XamlParseException for it.
            if (property == null)
                return;
            var value = Value(a.Value, property.PropertyType);
            var binding = value as Binding;
            if (binding != null)
            {
                var field = obj.GetType().GetField(name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
                ((DependencyObject)obj).Bind((DependencyProperty)field.GetValue(null), binding);
            }
            else if (value != Skip && property.CanWrite)
                property.SetValue(obj, value);
        }

        void SetPropertyElement(object obj, XElement e, Type owner, string name)
        {
            var values = e.Elements().Select(child => Tuple.Create(Create(child), child)).ToList();
            if (!owner.IsInstanceOfType(obj))
            {
                var setter = owner.GetMethod("Set" + name, BindingFlags.Public | BindingFlags.Static);
                if (setter != null)
                    setter.Invoke(null, new[] { obj, values[0].Item1 });
                return;
            }
            var property = obj.GetType().GetProperty(name);
            if (property == null)
                return;
            var current = property.GetValue(obj);
            if (current is IList || current is IDictionary)
                values.ForEach(v => Add(current, v.Item1, v.Item2));
            else if (values.Count > 0)
                property.SetValue(obj, values[0].Item1);
            else
                property.SetValue(obj, Value(e.Value.Trim(), property.PropertyType));
        }

        void AddContent(object obj, object value, XElement source)
        {
            if (obj is IList || obj is IDictionary)
            {
                Add(obj, value, source);
                return;
            }
            var attribute = obj.GetType().GetCustomAttribute<ContentPropertyAttribute>(true);
            if (attribute == null)
                throw new XamlParseException(obj.GetType().Name + " takes no content");
            var property = obj.GetType().GetProperty(attribute.Name);
            var current = property.GetValue(obj);
            if (current is IList || current is IDictionary)
                Add(current, value, source);
            else
                property.SetValue(obj, value is string ? Value((string)value, property.PropertyType) : value);
        }

        static void Add(object collection, object value, XElement source)
        {
            var dictionary = collection as IDictionary;
            if (dictionary != null)
                dictionary[(string)source.Attribute(X + "Key") ?? (string)source.Attribute(X + "Name")] = value;
            else
                ((IList)collection).Add(value);
        }

        object Value(string text, Type type)
        {
            if (text.StartsWith("{}", StringComparison.Ordinal))
                return ConvertTo(text.Substring(2), type);
            if (!text.StartsWith("{", StringComparison.Ordinal))
                return ConvertTo(text, type);
            var inner = text.Substring(1, text.Length - 2).Trim();
            var space = inner.IndexOf(' ');
            var kind = space < 0 ? inner : inner.Substring(0, space);
            var rest = space < 0 ? "" : inner.Substring(space + 1).Trim();
            switch (kind)
            {
                case "StaticResource":
                    // A StaticResource key found nowhere leaves the property unset in this stub,
                    // whereas Silverlight throws a XamlParseException.
                    return FindResource(rest) ?? Skip;
                case "x:Null":
                    return null;
                case "Binding":
                    return ParseBinding(rest);
                default:
                    // Only StaticResource, Binding and x:Null are read; any other markup
                    // extension, such as TemplateBinding, throws here even where Silverlight would
                    // accept it.
                    throw new XamlParseException("Unknown markup extension " + text);
            }
        }

        Binding ParseBinding(string text)
        {
            var binding = new Binding("");
            foreach (var part in SplitArguments(text))
            {
                var eq = part.IndexOf('=');
                var key = eq < 0 ? "Path" : part.Substring(0, eq).Trim();
                var value = eq < 0 ? part : part.Substring(eq + 1).Trim();
                if (key == "Path")
                    binding.Path = new PropertyPath(value);
                else if (key == "Mode")
                    binding.Mode = (BindingMode)Enum.Parse(typeof(BindingMode), value);
                else if (key == "Converter")
                    binding.Converter = (IValueConverter)Value(value, typeof(IValueConverter));
                else if (key == "ConverterParameter")
                    binding.ConverterParameter = Value(value, typeof(object));
            }
            return binding;
        }

        static IEnumerable<string> SplitArguments(string text)
        {
            int depth = 0, start = 0;
            for (int i = 0; i <= text.Length; i++)
            {
                if (i == text.Length || (text[i] == ',' && depth == 0))
                {
                    var part = text.Substring(start, i - start).Trim();
                    if (part.Length > 0)
                        yield return part;
                    start = i + 1;
                }
                else if (text[i] == '{')
                    depth++;
                else if (text[i] == '}')
                    depth--;
            }
        }

        /// <summary>The resources of the elements being built, innermost first, then the app's.</summary>
        object FindResource(string key)
        {
            foreach (var element in building.OfType<FrameworkElement>().Concat(new[] { root as FrameworkElement }).Where(f => f != null))
            {
                if (element.Resources.ContainsKey(key))
                    return element.Resources[key];
            }
            var app = Application.Current;
            return app != null && app.Resources.ContainsKey(key) ? app.Resources[key] : null;
        }

        Type ResolveType(XNamespace ns, string name, bool required)
        {
            Type type = null;
            if (ns == Presentation)
                type = typeof(XamlLoader).Assembly.GetTypes().FirstOrDefault(t => t.IsPublic && t.Name == name && t.Namespace.StartsWith("System.Windows", StringComparison.Ordinal));
            else if (ns.NamespaceName.StartsWith("clr-namespace:", StringComparison.Ordinal))
            {
                var parts = ns.NamespaceName.Substring("clr-namespace:".Length).Split(';');
                var full = parts[0] + "." + name;
                var assembly = parts.Length > 1 ? TryLoad(parts[1].Substring("assembly=".Length)) : local;
                type = (assembly == null ? null : assembly.GetType(full)) ?? typeof(XamlLoader).Assembly.GetType(full);
            }
            if (type == null && required)
                throw new XamlParseException("Unknown type " + ns + " " + name);
            return type;
        }

        static Assembly TryLoad(string name)
        {
            try
            {
                return Assembly.Load(name);
            }
            catch (System.IO.IOException)
            {
                // The phone's own assemblies are all in this stand-in.
                return null;
            }
        }

        /// <summary>Converts a XAML text or a bound value to the type of the property that takes it.</summary>
        internal static object ConvertTo(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
                return value;
            var text = value as string;
            if (text == null)
                return type == typeof(string) ? Convert.ToString(value, CultureInfo.CurrentCulture) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            if (type == typeof(Duration))
                return new Duration(TimeSpan.Parse(text, CultureInfo.InvariantCulture));
            if (type == typeof(Media.Animation.KeyTime))
                return Media.Animation.KeyTime.FromTimeSpan(TimeSpan.Parse(text, CultureInfo.InvariantCulture));
            if (type == typeof(PropertyPath))
                return new PropertyPath(text);
            if (type == typeof(Uri))
                return new Uri(text, UriKind.RelativeOrAbsolute);
            var converter = TypeDescriptor.GetConverter(type);
            return converter.CanConvertFrom(typeof(string)) ? converter.ConvertFromInvariantString(text) : Skip;
        }
    }
}
