// Stand-in for MonoMod's detour chaining: the one shared helper behind every On event and every Hook.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace MonoMod.RuntimeDetour
{
    /// <summary>
    /// Handlers kept per key (an On event's hook delegate type, or a detoured getter's MethodBase).
    /// Run gives the delegate to call: the last handler added runs first, each orig calls the next,
    /// and the last orig is the stand-in's plain body.
    /// </summary>
    internal static class HookChain
    {
        private static readonly Dictionary<object, List<Delegate>> handlers = new Dictionary<object, List<Delegate>>();
        private static readonly Dictionary<(object, Delegate), Delegate> built = new Dictionary<(object, Delegate), Delegate>();

        public static void Add(object key, Delegate handler)
        {
            if (handler == null) return;
            if (!handlers.TryGetValue(key, out var list)) handlers[key] = list = new List<Delegate>();
            list.Add(handler);
            built.Clear();
        }

        public static void Remove(object key, Delegate handler)
        {
            if (handler == null || !handlers.TryGetValue(key, out var list)) return;
            int i = list.LastIndexOf(handler);
            if (i >= 0) list.RemoveAt(i);
            built.Clear();
        }

        public static TOrig Run<TOrig>(object key, TOrig body) where TOrig : Delegate
        {
            if (!handlers.TryGetValue(key, out var list) || list.Count == 0) return body;
            if (built.TryGetValue((key, body), out Delegate chain)) return (TOrig)chain;
            TOrig current = body;
            foreach (Delegate handler in list.ToArray()) current = Wrap(handler, current);
            built[(key, body)] = current;
            return current;
        }

        /// <summary>An orig-shaped delegate that calls the handler with the next orig put first.</summary>
        private static TOrig Wrap<TOrig>(Delegate handler, TOrig next) where TOrig : Delegate
        {
            ParameterExpression[] args = typeof(TOrig).GetMethod("Invoke").GetParameters()
                .Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            Expression call = Expression.Invoke(Expression.Constant(handler),
                new Expression[] { Expression.Constant(next) }.Concat(args));
            return Expression.Lambda<TOrig>(call, args).Compile();
        }
    }
}
