// Stand-in for MonoMod's MonoMod.Cil (ILContext, ILCursor, ILLabel, ILPatternMatchingExt) over real Mono.Cecil, and MonoMod.RuntimeDetour.Hook.
using System;
using System.Collections.Generic;
using System.Reflection;
using Mono.Cecil;
using Mono.Cecil.Cil;
using Mono.Collections.Generic;

namespace MonoMod.Cil
{
    /// <summary>
    /// A Cecil method body being edited by a manipulator. While the context is open, branch
    /// operands are ILLabels (so a cursor can read them and removals can move them);
    /// Invoke puts plain Instruction targets back once the manipulator has run.
    /// </summary>
    public class ILContext
    {
        public delegate void Manipulator(ILContext il);

        /// <summary>Every delegate given to ILCursor.EmitDelegate, in emit order.</summary>
        public readonly List<Delegate> Delegates = new List<Delegate>();

        /// <summary>The call operands standing for Delegates, same order (named "EmitDelegate" + index).</summary>
        public readonly List<MethodReference> DelegateMethods = new List<MethodReference>();

        internal readonly List<ILLabel> Labels = new List<ILLabel>();

        public ILContext(MethodDefinition method)
        {
            Method = method;
            IL = method.Body.GetILProcessor();
            var labelOf = new Dictionary<Instruction, ILLabel>();
            foreach (Instruction instr in Instrs)
            {
                if (instr.Operand is Instruction target)
                {
                    instr.Operand = LabelFor(target, labelOf);
                }
                else if (instr.Operand is Instruction[] targets)
                {
                    var labels = new ILLabel[targets.Length];
                    for (int i = 0; i < targets.Length; i++) labels[i] = LabelFor(targets[i], labelOf);
                    instr.Operand = labels;
                }
            }
        }

        public MethodDefinition Method { get; }

        public Mono.Cecil.Cil.MethodBody Body => Method.Body;

        public Collection<Instruction> Instrs => Method.Body.Instructions;

        public ILProcessor IL { get; }

        /// <summary>Runs the manipulator on this body, then turns ILLabel operands back into Instruction targets.</summary>
        public void Invoke(Manipulator manipulator)
        {
            manipulator(this);
            foreach (Instruction instr in Instrs)
            {
                if (instr.Operand is ILLabel label)
                {
                    instr.Operand = label.Target;
                }
                else if (instr.Operand is ILLabel[] labels)
                {
                    var targets = new Instruction[labels.Length];
                    for (int i = 0; i < labels.Length; i++) targets[i] = labels[i].Target;
                    instr.Operand = targets;
                }
            }
        }

        /// <summary>The delegate kept for a call emitted by EmitDelegate, or null if the instruction is not one.</summary>
        public Delegate GetDelegate(Instruction instr)
        {
            if (instr == null || instr.OpCode != OpCodes.Call) return null;
            int i = DelegateMethods.IndexOf(instr.Operand as MethodReference);
            return i >= 0 ? Delegates[i] : null;
        }

        internal ILLabel NewLabel(Instruction target)
        {
            var label = new ILLabel(target);
            Labels.Add(label);
            return label;
        }

        internal TypeReference TypeRef(Type type)
        {
            ModuleDefinition module = Method.Module;
            if (module != null) return module.ImportReference(type);
            var reference = new TypeReference(type.IsNested ? "" : type.Namespace ?? "", type.Name, null, null, type.IsValueType);
            if (type.IsNested) reference.DeclaringType = TypeRef(type.DeclaringType);
            return reference;
        }

        private ILLabel LabelFor(Instruction target, Dictionary<Instruction, ILLabel> labelOf)
        {
            if (!labelOf.TryGetValue(target, out ILLabel label)) labelOf[target] = label = NewLabel(target);
            return label;
        }
    }

    /// <summary>
    /// A branch target inside an ILContext. When its target is removed it moves to the instruction
    /// after it, or to the first instruction the cursor then emits in the removed code's place.
    /// </summary>
    public class ILLabel
    {
        internal ILLabel(Instruction target)
        {
            Target = target;
        }

        public Instruction Target { get; internal set; }
    }

    /// <summary>A position between instructions: Next is the instruction at Index, Prev the one before it.</summary>
    public class ILCursor
    {
        private int index;

        // Labels whose target was removed at the cursor; the next instruction emitted there takes them.
        private readonly List<ILLabel> displaced = new List<ILLabel>();

        public ILCursor(ILContext context)
        {
            Context = context;
        }

        public ILContext Context { get; }

        public Collection<Instruction> Instrs => Context.Instrs;

        public int Index
        {
            get => index;
            set
            {
                if (value < 0 || value > Instrs.Count)
                    throw new ArgumentOutOfRangeException(nameof(value), $"Index {value} is outside 0..{Instrs.Count}.");
                if (value != index) displaced.Clear();
                index = value;
            }
        }

        public Instruction Next => index < Instrs.Count ? Instrs[index] : null;

        public Instruction Prev => index > 0 ? Instrs[index - 1] : null;

        /// <summary>
        /// Moves to the first index, from the cursor on, where the predicates fit consecutive
        /// instructions (the cursor ends before the first of them); throws KeyNotFoundException if none.
        /// </summary>
        public ILCursor GotoNext(params Func<Instruction, bool>[] predicates)
        {
            for (int start = index; start + predicates.Length <= Instrs.Count; start++)
            {
                bool fits = true;
                for (int i = 0; i < predicates.Length && fits; i++) fits = predicates[i](Instrs[start + i]);
                if (fits)
                {
                    Index = start;
                    return this;
                }
            }
            throw new KeyNotFoundException($"No instruction sequence matching {predicates.Length} predicates after index {index} in {Context.Method.FullName}.");
        }

        /// <summary>
        /// Removes Next; labels pointing at it move to the instruction after it, or to the next
        /// instruction emitted before the cursor moves. Index stays.
        /// </summary>
        public void Remove()
        {
            if (index >= Instrs.Count)
                throw new InvalidOperationException($"Nothing to remove at index {index} in {Context.Method.FullName}.");
            Instruction removed = Instrs[index];
            Instruction following = index + 1 < Instrs.Count ? Instrs[index + 1] : null;
            foreach (ILLabel label in Context.Labels)
            {
                if (label.Target == removed)
                {
                    label.Target = following;
                    displaced.Add(label);
                }
            }
            Instrs.RemoveAt(index);
        }

        public void RemoveRange(int count)
        {
            for (int i = 0; i < count; i++) Remove();
        }

        public void Emit(OpCode opcode)
        {
            Insert(Instruction.Create(opcode));
        }

        /// <summary>
        /// An int operand: for ldloc/stloc/ldloca the local with that index, for ldarg/starg/ldarga
        /// the argument with that IL number (0 is this in an instance method), else a constant.
        /// </summary>
        public void Emit(OpCode opcode, int value)
        {
            switch (opcode.OperandType)
            {
                case OperandType.InlineVar:
                case OperandType.ShortInlineVar:
                    Collection<VariableDefinition> variables = Context.Body.Variables;
                    if (value < 0 || value >= variables.Count)
                        throw new ArgumentOutOfRangeException(nameof(value), $"Local {value} does not exist in {Context.Method.FullName}.");
                    Insert(Instruction.Create(opcode, variables[value]));
                    break;
                case OperandType.InlineArg:
                case OperandType.ShortInlineArg:
                    Insert(Instruction.Create(opcode, Argument(value)));
                    break;
                case OperandType.ShortInlineI:
                    Insert(opcode == OpCodes.Ldc_I4_S ? Instruction.Create(opcode, (sbyte)value) : Instruction.Create(opcode, (byte)value));
                    break;
                default:
                    Insert(Instruction.Create(opcode, value));
                    break;
            }
        }

        public void Emit(OpCode opcode, float value)
        {
            Insert(Instruction.Create(opcode, value));
        }

        /// <summary>A branch to the label (the operand stays the ILLabel while the context is open).</summary>
        public void Emit(OpCode opcode, ILLabel label)
        {
            Instruction instr = Instruction.Create(OpCodes.Nop);
            instr.OpCode = opcode;
            instr.Operand = label;
            Insert(instr);
        }

        /// <summary>
        /// Keeps the delegate in Context.Delegates and emits one call whose operand is a
        /// MethodReference named "EmitDelegate" + its index there, declared on the delegate's type
        /// with the delegate's parameters and return type (see ILContext.GetDelegate).
        /// </summary>
        public void EmitDelegate<T>(T callback) where T : Delegate
        {
            MethodInfo invoke = typeof(T).GetMethod("Invoke");
            var method = new MethodReference("EmitDelegate" + Context.Delegates.Count,
                Context.TypeRef(invoke.ReturnType), Context.TypeRef(typeof(T)));
            foreach (ParameterInfo parameter in invoke.GetParameters())
            {
                method.Parameters.Add(new ParameterDefinition(parameter.Name, Mono.Cecil.ParameterAttributes.None,
                    Context.TypeRef(parameter.ParameterType)));
            }
            Context.Delegates.Add(callback);
            Context.DelegateMethods.Add(method);
            Insert(Instruction.Create(OpCodes.Call, method));
        }

        private ParameterDefinition Argument(int number)
        {
            MethodDefinition method = Context.Method;
            if (method.HasThis)
            {
                if (number == 0) return Context.Body.ThisParameter;
                number--;
            }
            if (number < 0 || number >= method.Parameters.Count)
                throw new ArgumentOutOfRangeException(nameof(number), $"Argument {number} does not exist in {method.FullName}.");
            return method.Parameters[number];
        }

        private void Insert(Instruction instr)
        {
            Instrs.Insert(index, instr);
            index++;
            foreach (ILLabel label in displaced) label.Target = instr;
            displaced.Clear();
        }
    }

    /// <summary>
    /// Instruction tests: opcode and operand. Field, method and type operands compare the declaring
    /// type's full name (nested '/' read as '+') and the member name; ldarg/ldloc/stloc accept
    /// the short forms, and their number is the IL slot (ldarg 0 is this in an instance method).
    /// </summary>
    public static class ILPatternMatchingExt
    {
        public static bool MatchLdarg(this Instruction instr, int value)
        {
            OpCode op = instr.OpCode;
            if (op == OpCodes.Ldarg_0) return value == 0;
            if (op == OpCodes.Ldarg_1) return value == 1;
            if (op == OpCodes.Ldarg_2) return value == 2;
            if (op == OpCodes.Ldarg_3) return value == 3;
            if (op == OpCodes.Ldarg || op == OpCodes.Ldarg_S) return ArgumentNumber(instr.Operand) == value;
            return false;
        }

        public static bool MatchLdloc(this Instruction instr, int value)
        {
            OpCode op = instr.OpCode;
            if (op == OpCodes.Ldloc_0) return value == 0;
            if (op == OpCodes.Ldloc_1) return value == 1;
            if (op == OpCodes.Ldloc_2) return value == 2;
            if (op == OpCodes.Ldloc_3) return value == 3;
            if (op == OpCodes.Ldloc || op == OpCodes.Ldloc_S) return VariableNumber(instr.Operand) == value;
            return false;
        }

        public static bool MatchStloc(this Instruction instr, int value)
        {
            OpCode op = instr.OpCode;
            if (op == OpCodes.Stloc_0) return value == 0;
            if (op == OpCodes.Stloc_1) return value == 1;
            if (op == OpCodes.Stloc_2) return value == 2;
            if (op == OpCodes.Stloc_3) return value == 3;
            if (op == OpCodes.Stloc || op == OpCodes.Stloc_S) return VariableNumber(instr.Operand) == value;
            return false;
        }

        public static bool MatchLdcR4(this Instruction instr, float value)
        {
            return instr.OpCode == OpCodes.Ldc_R4 && instr.Operand is float f && f == value;
        }

        public static bool MatchConvR4(this Instruction instr)
        {
            return instr.OpCode == OpCodes.Conv_R4;
        }

        public static bool MatchLdfld<T>(this Instruction instr, string name)
        {
            return instr.OpCode == OpCodes.Ldfld && IsMember<T>(instr.Operand as FieldReference, name);
        }

        public static bool MatchStfld<T>(this Instruction instr, string name)
        {
            return instr.OpCode == OpCodes.Stfld && IsMember<T>(instr.Operand as FieldReference, name);
        }

        public static bool MatchLdsfld<T>(this Instruction instr, string name)
        {
            return instr.OpCode == OpCodes.Ldsfld && IsMember<T>(instr.Operand as FieldReference, name);
        }

        public static bool MatchCall<T>(this Instruction instr, string name)
        {
            return instr.OpCode == OpCodes.Call && IsMember<T>(instr.Operand as MethodReference, name);
        }

        public static bool MatchNewobj<T>(this Instruction instr)
        {
            return instr.OpCode == OpCodes.Newobj && IsMember<T>(instr.Operand as MethodReference, ".ctor");
        }

        public static bool MatchIsinst<T>(this Instruction instr)
        {
            return instr.OpCode == OpCodes.Isinst && IsType<T>(instr.Operand as TypeReference);
        }

        private static bool IsMember<T>(MemberReference member, string name)
        {
            return member != null && member.Name == name && IsType<T>(member.DeclaringType);
        }

        private static bool IsType<T>(TypeReference type)
        {
            return type != null && type.FullName.Replace('/', '+') == (typeof(T).FullName ?? typeof(T).Name);
        }

        private static int ArgumentNumber(object operand)
        {
            if (operand is ParameterDefinition parameter)
            {
                if (parameter.Index < 0) return 0; // the this parameter
                return parameter.Method != null && parameter.Method.HasThis && !parameter.Method.ExplicitThis
                    ? parameter.Index + 1
                    : parameter.Index;
            }
            return Number(operand);
        }

        private static int VariableNumber(object operand)
        {
            return operand is VariableDefinition variable ? variable.Index : Number(operand);
        }

        private static int Number(object operand)
        {
            switch (operand)
            {
                case int i: return i;
                case sbyte sb: return sb;
                case byte b: return b;
                case short s: return s;
                case ushort us: return us;
                default: return -1;
            }
        }
    }
}

namespace MonoMod.RuntimeDetour
{
    /// <summary>A detour of a method (here a property getter) to a handler taking orig first; active once constructed.</summary>
    public class Hook
    {
        public Hook(MethodBase from, Delegate to)
        {
            HookChain.Add(from, to);
        }
    }
}
