/*
 * Runs intercepted methods of a Windows Forms control on the control's GUI thread, and drops the
 * call once the control is disposing or disposed.
 */
using System;
using PostSharp.Aspects;
using System.Windows.Forms;
using PostSharp.Aspects.Dependencies;

namespace RemoteControlTool
{
    [Serializable]
    [AspectRoleDependency(AspectDependencyAction.Order, AspectDependencyPosition.Before, StandardRoles.Threading)]
    public sealed class AOPThreadingOnGuiThreadAttribute : MethodInterceptionAspect
    {
        public override void OnInvoke(MethodInterceptionArgs eventArgs)
        {
            Control control = (Control)eventArgs.Instance;
            if (control.Disposing || control.IsDisposed)
            {
                return;
            }
            if (true == control.InvokeRequired)
            {
                // BeginInvoke queues the call and returns at once, so callers on other threads
                // don't wait for it to finish.
                control.BeginInvoke(new Action(eventArgs.Proceed));
            }
            else
            {
                eventArgs.Proceed();
            }
        }
    }
}
