// Stand-in for Grasshopper's kernel: the data types (goo) that flow between parameters, and the
// casts the host makes between them.
using System;
using System.Globalization;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
    public interface IGH_Goo
    {
        object ScriptVariable();
    }

    public abstract class GH_Goo<T> : IGH_Goo
    {
        protected GH_Goo() { }
        protected GH_Goo(T value) { Value = value; }
        public T Value { get; set; }
        public object ScriptVariable() => Value;
        public override string ToString() => Convert.ToString(Value, CultureInfo.InvariantCulture);
    }

    public class GH_Boolean : GH_Goo<bool> { public GH_Boolean() { } public GH_Boolean(bool v) : base(v) { } }
    public class GH_Integer : GH_Goo<int> { public GH_Integer() { } public GH_Integer(int v) : base(v) { } }
    public class GH_Number : GH_Goo<double> { public GH_Number() { } public GH_Number(double v) : base(v) { } }
    public class GH_String : GH_Goo<string> { public GH_String() { } public GH_String(string v) : base(v) { } }
    public class GH_Point : GH_Goo<Point3d> { public GH_Point() { } public GH_Point(Point3d v) : base(v) { } }
    public class GH_Curve : GH_Goo<Curve> { public GH_Curve() { } public GH_Curve(Curve v) : base(v) { } }
    public class GH_ObjectWrapper : GH_Goo<object> { public GH_ObjectWrapper() { } public GH_ObjectWrapper(object v) : base(v) { } }

    /// <summary>The host's casts: goo or plain values into the type a parameter or a caller asks for.</summary>
    public static class GH_Convert
    {
        public static bool TryCast(object source, Type target, out object result)
        {
            result = null;
            if (source == null) return false;
            if (target.IsInstanceOfType(source)) { result = source; return true; }
            object raw = source is IGH_Goo goo ? goo.ScriptVariable() : source;
            if (target == typeof(GH_ObjectWrapper) || target == typeof(IGH_Goo) || target == typeof(object))
            {
                result = source is IGH_Goo && target != typeof(GH_ObjectWrapper) ? source : new GH_ObjectWrapper(raw);
                return true;
            }
            // A goo target is reached only through its wrapped value type, with the plain casts
            // below, so text to point or other casts that Grasshopper's goo types make themselves
            // fail here.
            if (typeof(IGH_Goo).IsAssignableFrom(target))
            {
                Type inner = target.BaseType.GetGenericArguments()[0];
                if (!TryCast(raw, inner, out object value)) return false;
                result = Activator.CreateInstance(target, value);
                return true;
            }
            if (raw == null) return false;
            if (target.IsInstanceOfType(raw)) { result = raw; return true; }
            try
            {
                if (target == typeof(string)) { result = Convert.ToString(raw, CultureInfo.InvariantCulture); return true; }
                if (target == typeof(bool) && raw is string text)
                {
                    if (bool.TryParse(text, out bool b)) { result = b; return true; }
                    result = double.Parse(text, CultureInfo.InvariantCulture) != 0;
                    return true;
                }
                if ((target == typeof(int) || target == typeof(double) || target == typeof(bool)) && raw is IConvertible)
                {
                    if (target == typeof(int) && raw is string s) raw = double.Parse(s, CultureInfo.InvariantCulture);
                    result = Convert.ChangeType(raw, target, CultureInfo.InvariantCulture);
                    return true;
                }
            }
            catch (FormatException) { }
            catch (InvalidCastException) { }
            catch (OverflowException) { }
            return false;
        }
    }
}
