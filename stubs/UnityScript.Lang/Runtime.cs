// UnityScript runtime replacement: the Boo and UnityScript runtime services that the scripts, compiled from
// UnityScript to C#, call for their dynamic typing. Written from those calls; no registry serves the real one.
using System;
using System.Linq;
using System.Reflection;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static object Coerce(object value, Type toType) =>
            value == null || toType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, toType);

        // A public property or field of that name.
        public static object GetProperty(object target, string name)
        {
            var type = target.GetType();
            var property = type.GetProperty(name);
            return property != null ? property.GetValue(target) : type.GetField(name).GetValue(target);
        }

        public static object SetProperty(object target, string name, object value)
        {
            var type = target.GetType();
            var property = type.GetProperty(name);
            if (property != null) property.SetValue(target, Coerce(value, property.PropertyType));
            else type.GetField(name).SetValue(target, Coerce(value, type.GetField(name).FieldType));
            return value;
        }

        public static bool ToBool(object value) => value is bool b ? b : value != null;

        public static bool EqualityOperator(object lhs, object rhs)
        {
            var op = Operator("op_Equality", lhs, rhs);
            return op != null ? (bool)op.Invoke(null, new[] { lhs, rhs }) : Equals(lhs, rhs);
        }

        // op_LessThan and op_Addition, which the scripts leave to the runtime only on whole numbers (a gun's clips).
        public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
        {
            int a = Convert.ToInt32(lhs), b = Convert.ToInt32(rhs);
            return operatorName == "op_LessThan" ? a < b : (object)(a + b);
        }

        static MethodInfo Operator(string name, object lhs, object rhs) =>
            new[] { lhs?.GetType(), rhs?.GetType() }.Where(t => t != null)
                .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy))
                .FirstOrDefault(m => m.Name == name && UnityScript.Lang.UnityRuntimeServices.Accepts(m, new[] { lhs, rhs }));
    }
}

namespace UnityScript.Lang
{
    public static class UnityRuntimeServices
    {
        // Calls a method by name on an object; parameters left out take their defaults.
        public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
        {
            var method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).First(m => m.Name == name && Accepts(m, args));
            var parameters = method.GetParameters();
            var values = parameters.Select((p, i) => i < args.Length ? Boo.Lang.Runtime.RuntimeServices.Coerce(args[i], p.ParameterType) : p.DefaultValue);
            return method.Invoke(target, values.ToArray());
        }

        internal static bool Accepts(MethodBase method, object[] args)
        {
            var parameters = method.GetParameters();
            return parameters.Length >= args.Length && parameters.Skip(args.Length).All(p => p.IsOptional)
                && args.Zip(parameters, (a, p) => a == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(a) || a is IConvertible && p.ParameterType.IsPrimitive)
                    .All(ok => ok);
        }
    }
}
