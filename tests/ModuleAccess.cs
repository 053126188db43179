using System.Reflection;

namespace Tests {
    /// <summary>Reaches a module's private controls and handlers, as its Designer code wires them.</summary>
    static class ModuleAccess {
        const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
        public static T Field<T>(object target, string name) => (T)target.GetType().GetField(name, Private).GetValue(target);
        public static void Call(object target, string name, params object[] args) => target.GetType().GetMethod(name, Private).Invoke(target, args);
    }
}
