/*
 * Wraps another form view so each view update can be called from any thread. Each setter packs the
 * matching method of the wrapped view into a delegate and passes it to InvokeIfNeed, which runs it
 * on the view's thread. InvokeRequired and both Invoke overloads forward unchanged, so callers can
 * also marshal their own work.
 */
using AppLoader.Helpers;
using AppLoader.Loader;
using AppLoader.Properties;
using System;
using VALVITIX.Utils;

namespace AppLoader
{
	internal class Form1InvokeWrapper : IForm1View, IForm
	{
        private IForm1View form1View;
		public Form1InvokeWrapper(IForm1View form1View)
        {
            this.form1View = form1View;
        }

        public void SetUrlText(string url)
        {
            InvokeIfNeed(new Action<string>(form1View.SetUrlText), url);
        }
        public void SetAppTitle(string title)
        {
            InvokeIfNeed(new Action<string>(form1View.SetAppTitle), title);
        }
        public void SetSpeedText(string text)
        {
            InvokeIfNeed(new Action<string>(form1View.SetSpeedText), text);
        }
        public void SetStatusText(string text)
        {
            InvokeIfNeed(new Action<string>(form1View.SetStatusText), text);
        }
        public void SetProgress(double progress)
        {
            InvokeIfNeed(new Action<double>(form1View.SetProgress), progress);
        }
        public void SetProgressText(string text)
        {
            InvokeIfNeed(new Action<string>(form1View.SetProgressText), text);
        }
        public void Hide()
        {
            InvokeIfNeed(new Action(form1View.Hide));
        }
        public void ShowErrorMsg(string msg)
        {
            InvokeIfNeed(new Action<string>(form1View.ShowErrorMsg), msg);
        }
        /// <summary>
        /// When the wrapped view reports that a thread switch is needed, Invoke runs the delegate
        /// on its thread and blocks until it returns. Otherwise DynamicInvoke calls it at once on
        /// the caller's thread. Each setter therefore completes before it returns.
        /// </summary>
        private void InvokeIfNeed(Delegate method, params object[] args)
        {
            if (form1View.InvokeRequired)
            {
                form1View.Invoke(method, args);
            }
            else
            {
                method.DynamicInvoke(args);
            }
        }

        /// <summary>
        /// Plain pass-throughs that add no thread switch of their own.
        /// </summary>
        public bool InvokeRequired => form1View.InvokeRequired;

        public object Invoke(Delegate method)
        {
            return form1View.Invoke(method);
        }

        public object Invoke(Delegate method, params object[] args)
        {
            return form1View.Invoke(method, args);
        }
    }
}
