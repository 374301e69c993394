// Stand-in for PostSharp's build-time weaving (PostSharp is not served here), run by Fody.
// Each method that carries an attribute derived from PostSharp.Aspects.MethodInterceptionAspect is
// rewritten: its body moves into a new private method, and the method itself packs its arguments
// into a MethodInterceptionArgs, creates the aspect and calls its OnInvoke. args.Proceed() then runs
// the moved body on the same instance with the same arguments.
using System.Collections.Generic;
using System.Linq;
using Fody;
using Mono.Cecil;
using Mono.Cecil.Cil;

public class ModuleWeaver : BaseModuleWeaver
{
    private const string AspectTypeName = "PostSharp.Aspects.MethodInterceptionAspect";

    public override IEnumerable<string> GetAssembliesForScanning()
    {
        yield return "mscorlib";
        yield return "PostSharp";
    }

    public override void Execute()
    {
        foreach (TypeDefinition type in ModuleDefinition.GetTypes().ToList())
        {
            foreach (MethodDefinition method in type.Methods.ToList())
            {
                CustomAttribute aspect = method.CustomAttributes.FirstOrDefault(IsInterceptionAspect);
                if (aspect != null)
                {
                    Weave(type, method, aspect);
                }
            }
        }
    }

    private static bool IsInterceptionAspect(CustomAttribute attribute)
    {
        for (TypeReference type = attribute.AttributeType; type != null; type = type.Resolve().BaseType)
        {
            if (type.FullName == AspectTypeName)
            {
                return true;
            }
        }
        return false;
    }

    private void Weave(TypeDefinition type, MethodDefinition method, CustomAttribute aspect)
    {
        // Generic types or methods, value types, by-reference parameters and aspects with
        // constructor arguments stop the build here, whereas PostSharp intercepts all of these.
        if (type.HasGenericParameters || method.HasGenericParameters || type.IsValueType || aspect.HasConstructorArguments
            || method.Parameters.Any(parameter => parameter.ParameterType.IsByReference))
        {
            throw new WeavingException("Cannot intercept " + method.FullName);
        }

        MethodDefinition original = MoveBody(type, method);

        TypeDefinition argsType = FindTypeDefinition("PostSharp.Aspects.MethodInterceptionArgs");
        MethodReference argsConstructor = ModuleDefinition.ImportReference(argsType.Methods.Single(m => m.IsConstructor && !m.IsStatic));
        MethodReference onInvoke = ModuleDefinition.ImportReference(FindTypeDefinition(AspectTypeName).Methods.Single(m => m.Name == "OnInvoke"));
        MethodReference getMethodFromHandle = ModuleDefinition.ImportReference(FindTypeDefinition("System.Reflection.MethodBase").Methods
            .Single(m => m.Name == "GetMethodFromHandle" && m.Parameters.Count == 1));
        TypeReference methodInfo = ModuleDefinition.ImportReference(FindTypeDefinition("System.Reflection.MethodInfo"));

        var args = new VariableDefinition(ModuleDefinition.ImportReference(argsType));
        method.Body.Variables.Add(args);
        ILProcessor il = method.Body.GetILProcessor();

        // new MethodInterceptionArgs(this, new object[] { arguments }, original)
        il.Emit(method.IsStatic ? OpCodes.Ldnull : OpCodes.Ldarg_0);
        il.Emit(OpCodes.Ldc_I4, method.Parameters.Count);
        il.Emit(OpCodes.Newarr, ModuleDefinition.TypeSystem.Object);
        foreach (ParameterDefinition parameter in method.Parameters)
        {
            il.Emit(OpCodes.Dup);
            il.Emit(OpCodes.Ldc_I4, parameter.Index);
            il.Emit(OpCodes.Ldarg, parameter);
            if (parameter.ParameterType.IsValueType)
            {
                il.Emit(OpCodes.Box, parameter.ParameterType);
            }
            il.Emit(OpCodes.Stelem_Ref);
        }
        il.Emit(OpCodes.Ldtoken, original);
        il.Emit(OpCodes.Call, getMethodFromHandle);
        il.Emit(OpCodes.Castclass, methodInfo);
        il.Emit(OpCodes.Newobj, argsConstructor);
        il.Emit(OpCodes.Stloc, args);

        // new Aspect().OnInvoke(args)
        il.Emit(OpCodes.Newobj, ModuleDefinition.ImportReference(aspect.Constructor));
        // A new aspect instance is created on every call, whereas PostSharp creates aspect
        // instances at build time and reuses them at run time instead of calling their constructor
        // per invocation.
        il.Emit(OpCodes.Ldloc, args);
        il.Emit(OpCodes.Callvirt, onInvoke);

        if (method.ReturnType.MetadataType != MetadataType.Void)
        {
            il.Emit(OpCodes.Ldloc, args);
            il.Emit(OpCodes.Callvirt, ModuleDefinition.ImportReference(argsType.Properties.Single(p => p.Name == "ReturnValue").GetMethod));
            il.Emit(OpCodes.Unbox_Any, method.ReturnType);
        }
        il.Emit(OpCodes.Ret);
    }

    /// <summary>
    /// Moves the body of method, with its locals, handlers and debug information, into a new private
    /// method of the same signature, and leaves method with an empty body.
    /// </summary>
    private static MethodDefinition MoveBody(TypeDefinition type, MethodDefinition method)
    {
        var original = new MethodDefinition("<" + method.Name + ">Original",
            MethodAttributes.Private | MethodAttributes.HideBySig | (method.Attributes & MethodAttributes.Static), method.ReturnType);
        foreach (ParameterDefinition parameter in method.Parameters)
        {
            original.Parameters.Add(new ParameterDefinition(parameter.Name, parameter.Attributes, parameter.ParameterType));
        }
        type.Methods.Add(original);

        MethodBody from = method.Body;
        MethodBody to = original.Body;
        to.InitLocals = from.InitLocals;
        foreach (VariableDefinition variable in from.Variables)
        {
            to.Variables.Add(variable);
        }
        foreach (Instruction instruction in from.Instructions)
        {
            if (instruction.Operand is ParameterDefinition parameter && parameter.Index >= 0)
            {
                instruction.Operand = original.Parameters[parameter.Index];
            }
            to.Instructions.Add(instruction);
        }
        foreach (ExceptionHandler handler in from.ExceptionHandlers)
        {
            to.ExceptionHandlers.Add(handler);
        }
        foreach (SequencePoint point in method.DebugInformation.SequencePoints)
        {
            original.DebugInformation.SequencePoints.Add(point);
        }
        original.DebugInformation.Scope = method.DebugInformation.Scope;

        method.DebugInformation.SequencePoints.Clear();
        method.DebugInformation.Scope = null;
        from.Variables.Clear();
        from.ExceptionHandlers.Clear();
        from.Instructions.Clear();
        return original;
    }
}
