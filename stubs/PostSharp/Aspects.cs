// Stand-in for PostSharp's aspect library (PostSharp is not served here). It holds only the types
// that RemoteControlTool uses; the build-time weaving is done by stubs/PostSharp.Weaver through Fody.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace PostSharp.Aspects
{
    /// <summary>
    /// An attribute on a method whose calls are routed through OnInvoke by the weaver.
    /// </summary>
    [Serializable]
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public abstract class MethodInterceptionAspect : Attribute
    {
        public virtual void OnInvoke(MethodInterceptionArgs args)
        {
            args.Proceed();
        }
    }

    /// <summary>
    /// One intercepted call: the instance, the arguments and the original body to proceed to.
    /// </summary>
    public class MethodInterceptionArgs
    {
        public MethodInterceptionArgs(object instance, object[] arguments, MethodInfo method)
        {
            Instance = instance;
            Arguments = arguments;
            Method = method;
            // A value type starts at its default, so a skipped or queued call still returns one.
            Type returnType = method.ReturnType;
            if (returnType.IsValueType && returnType != typeof(void))
            {
                ReturnValue = Activator.CreateInstance(returnType);
            }
        }

        public object Instance { get; private set; }

        public object[] Arguments { get; private set; }

        /// <summary>
        /// The method that holds the original body.
        /// </summary>
        public MethodInfo Method { get; private set; }

        public object ReturnValue { get; set; }

        /// <summary>
        /// Runs the original body on Instance with Arguments and keeps its result in ReturnValue.
        /// </summary>
        public void Proceed()
        {
            try
            {
                ReturnValue = Method.Invoke(Instance, Arguments);
            }
            catch (TargetInvocationException exception)
            {
                ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
            }
        }
    }
}

namespace PostSharp.Aspects.Dependencies
{
    public enum AspectDependencyAction
    {
        Order
    }

    public enum AspectDependencyPosition
    {
        Before
    }

    public static class StandardRoles
    {
        public const string Threading = "Threading";
    }

    /// <summary>
    /// Orders aspects among each other; with one aspect per method it has nothing to order here.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class AspectRoleDependencyAttribute : Attribute
    {
        public AspectRoleDependencyAttribute(AspectDependencyAction action, AspectDependencyPosition position, string role)
        {
        }
    }
}
