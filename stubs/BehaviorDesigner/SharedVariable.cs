// Stand-in for Behavior Designer's shared variables (behaviour tree plug-in, not available here).
using System;
using System.Globalization;

namespace BehaviorDesigner.Runtime
{
    public abstract class SharedVariable
    {
        internal abstract void Parse(string text);

        internal static object Convert(string text, Type type)
        {
            return type.IsEnum ? Enum.Parse(type, text) : System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }

    public abstract class SharedVariable<T> : SharedVariable
    {
        public T Value { get; set; }

        internal override void Parse(string text) { Value = (T)Convert(text, typeof(T)); }
    }

    public class SharedFloat : SharedVariable<float>
    {
        public static implicit operator SharedFloat(float value) { return new SharedFloat { Value = value }; }
    }
}
