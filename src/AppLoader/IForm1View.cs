/*
 * Defines what the presenter may do to the download window, plus IForm, which exposes
 * InvokeRequired and Invoke so calls can be marshalled onto the window's UI thread.
 */
namespace AppLoader
{
    internal interface IForm1View : IForm
    {
        void SetUrlText(string url);

        void SetAppTitle(string title);

        void SetSpeedText(string text);

        void SetStatusText(string text);

        void SetProgress(double progress);

        void SetProgressText(string text);

        void Hide();

        void ShowErrorMsg(string msg);
    }

	internal interface IForm
	{
		bool InvokeRequired { get; }

		object Invoke(System.Delegate method);

		object Invoke(System.Delegate method, params object[] args);
	}
}
