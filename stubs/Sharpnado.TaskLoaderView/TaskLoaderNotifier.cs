// Stand-in for Sharpnado.TaskLoaderView's TaskLoaderNotifier: runs a loading task and tells its state
// (running, loader, refresher, result, empty, error) through INotifyPropertyChanged.
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Sharpnado.TaskLoaderView
{
    /// <summary>The state a TaskLoaderView shows, whatever the result type.</summary>
    public interface ITaskLoaderNotifier : INotifyPropertyChanged
    {
        bool IsRunning { get; }

        bool IsCompleted { get; }

        bool ShowLoader { get; }

        bool ShowRefresher { get; }

        bool ShowError { get; }

        bool ShowEmptyState { get; }

        Exception Error { get; }

        string ErrorMessage { get; }

        ICommand ReloadCommand { get; }

        ICommand RefreshCommand { get; }
    }

    /// <summary>
    /// Load(loader) keeps the loader and runs it; Load() or Load(isRefreshing) runs the kept loader again.
    /// While it runs IsRunning is true and ShowLoader (first load or reload) or ShowRefresher (pull to
    /// refresh) is on. A load starts with ShowEmptyState on; the loader switches it off when it has
    /// items, and a null result leaves it on. A thrown exception becomes Error and ShowError.
    /// ReloadCommand reloads with the loader, RefreshCommand refreshes.
    /// </summary>
    public class TaskLoaderNotifier<TData> : ITaskLoaderNotifier
    {
        private Func<bool, Task<TData>> loader;
        private TData result;
        private bool isRunning, isCompleted, showLoader, showRefresher, showError, showEmptyState;
        private Exception error;
        private int loadNumber;

        public TaskLoaderNotifier()
        {
            ReloadCommand = new Command(() => Load(false));
            RefreshCommand = new Command(() => Load(true));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public TData Result { get => result; private set => Set(ref result, value); }

        public bool IsRunning { get => isRunning; private set => Set(ref isRunning, value); }

        public bool IsCompleted { get => isCompleted; private set => Set(ref isCompleted, value); }

        public bool ShowLoader { get => showLoader; set => Set(ref showLoader, value); }

        public bool ShowRefresher { get => showRefresher; set => Set(ref showRefresher, value); }

        public bool ShowError { get => showError; private set => Set(ref showError, value); }

        public bool ShowEmptyState { get => showEmptyState; set => Set(ref showEmptyState, value); }

        public Exception Error { get => error; private set { if (Set(ref error, value)) OnPropertyChanged(nameof(ErrorMessage)); } }

        public string ErrorMessage => Error?.Message;

        public ICommand ReloadCommand { get; }

        public ICommand RefreshCommand { get; }

        /// <summary>The running (or last) load; awaiting it waits for its state to be set.</summary>
        public Task LoadingTask { get; private set; } = Task.CompletedTask;

        public void Load(Func<bool, Task<TData>> loadingTaskSource)
        {
            loader = loadingTaskSource;
            Load(false);
        }

        public void Load(bool isRefreshing = false)
        {
            if (loader == null)
                return;
            LoadingTask = RunAsync(loader, isRefreshing, ++loadNumber);
        }

        private async Task RunAsync(Func<bool, Task<TData>> source, bool isRefreshing, int number)
        {
            IsCompleted = false;
            Error = null;
            ShowError = false;
            ShowEmptyState = true;
            IsRunning = true;
            if (isRefreshing)
                ShowRefresher = true;
            else
                ShowLoader = true;

            TData data = default;
            Exception failure = null;
            try
            {
                data = await source(isRefreshing);
            }
            catch (Exception exception)
            {
                failure = exception;
            }

            if (number != loadNumber)
                return;

            Error = failure;
            if (failure == null)
            {
                Result = data;
                if (data == null)
                    ShowEmptyState = true;
            }
            else
            {
                ShowEmptyState = false;
            }

            ShowError = failure != null;
            IsRunning = false;
            IsCompleted = true;
            ShowLoader = false;
            ShowRefresher = false;
        }

        private bool Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(field, value))
                return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
