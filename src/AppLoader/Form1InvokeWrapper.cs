using AppLoader.Helpers;
using AppLoader.Loader;
using AppLoader.Properties;
using System;
using VALVITIX.Utils;

namespace AppLoader
{
	internal class Form1InvokeWrapper : IForm1View, IForm
	{
        private IForm1View form1View1;
		public Form1InvokeWrapper(IForm1View form1View)
        {
            form1View1 = form1View;
        }

        public void SetUrlText(string url)
        {
            InvokeIfNeed(new Action<string>(form1View1.SetUrlText), url);
        }
        public void SetAppTitle(string title)
        {
            InvokeIfNeed(new Action<string>(form1View1.SetAppTitle), title);
        }
        public void SetSpeedText(string title)
        {
            InvokeIfNeed(new Action<string>(form1View1.SetSpeedText), title);
        }
        public void SetStatusText(string title)
        {
            InvokeIfNeed(new Action<string>(form1View1.SetStatusText), title);
        }
        public void SetProgress(double progress)
        {
            InvokeIfNeed(new Action<double>(form1View1.SetProgress), progress);
        }
        public void SetProgressText(string title)
        {
            InvokeIfNeed(new Action<string>(form1View1.SetProgressText), title);
        }
        public void Hide()
        {
            InvokeIfNeed(new Action(form1View1.Hide));
        }
        public void ShowErrorMsg(string msg)
        {
            InvokeIfNeed(new Action<string>(form1View1.ShowErrorMsg), msg);
        }
        private void InvokeIfNeed(Delegate method, params object[] args)
        {
            if (form1View1.InvokeRequired)
            {
                ((IForm)form1View1).Invoke(method, args);
            }
            else
            {
                method.DynamicInvoke(args);
            }
        }

        public bool InvokeRequired => form1View1.InvokeRequired;

        public object Invoke(Delegate method)
        {
            return ((IForm)form1View1).Invoke(method);
        }

        public object Invoke(Delegate method, params object[] args)
        {
            return ((IForm)form1View1).Invoke(method, args);
        }
    }
}
