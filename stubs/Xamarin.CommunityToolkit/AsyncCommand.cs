// Stand-in for Xamarin.CommunityToolkit.ObjectModel AsyncCommand / AsyncCommand<T>: an ICommand that
// runs an async delegate, honours canExecute and, if asked, refuses a second run while one is going.
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.CommunityToolkit.ObjectModel
{
    public interface IAsyncCommand : ICommand
    {
        Task ExecuteAsync();
    }

    public interface IAsyncCommand<in T> : ICommand
    {
        Task ExecuteAsync(T parameter);
    }

    public abstract class BaseAsyncCommand : ICommand
    {
        readonly Func<object, bool> canExecute;
        readonly Action<Exception> onException;
        readonly bool continueOnCapturedContext;
        readonly bool allowsMultipleExecutions;
        int executionCount;

        protected BaseAsyncCommand(Func<object, bool> canExecute, Action<Exception> onException, bool continueOnCapturedContext, bool allowsMultipleExecutions)
        {
            this.canExecute = canExecute;
            this.onException = onException;
            this.continueOnCapturedContext = continueOnCapturedContext;
            this.allowsMultipleExecutions = allowsMultipleExecutions;
        }

        public event EventHandler CanExecuteChanged;

        public bool IsExecuting => Volatile.Read(ref executionCount) > 0;

        public bool CanExecute(object parameter) =>
            (allowsMultipleExecutions || !IsExecuting) && (canExecute?.Invoke(parameter) ?? true);

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>Runs the delegate, counting the run so that a single-run command reports it cannot execute meanwhile.</summary>
        protected async Task RunAsync(Func<Task> run)
        {
            Interlocked.Increment(ref executionCount);
            if (!allowsMultipleExecutions)
                RaiseCanExecuteChanged();
            try
            {
                await run().ConfigureAwait(continueOnCapturedContext);
            }
            finally
            {
                Interlocked.Decrement(ref executionCount);
                if (!allowsMultipleExecutions)
                    RaiseCanExecuteChanged();
            }
        }

        /// <summary>ICommand.Execute starts the run without waiting; a failure goes to onException, or to the console.</summary>
        protected async void FireAndForget(Func<Task> run)
        {
            try
            {
                await RunAsync(run).ConfigureAwait(continueOnCapturedContext);
            }
            catch (Exception ex)
            {
                if (onException != null)
                    onException(ex);
                else
                    Console.Error.WriteLine($"[AsyncCommand] {ex}");
            }
        }

        public abstract void Execute(object parameter);
    }

    public class AsyncCommand : BaseAsyncCommand, IAsyncCommand
    {
        readonly Func<Task> execute;

        public AsyncCommand(Func<Task> execute, Func<object, bool> canExecute = null, Action<Exception> onException = null,
            bool continueOnCapturedContext = false, bool allowsMultipleExecutions = true)
            : base(canExecute, onException, continueOnCapturedContext, allowsMultipleExecutions)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public Task ExecuteAsync() => RunAsync(execute);

        public override void Execute(object parameter) => FireAndForget(execute);
    }

    public class AsyncCommand<T> : BaseAsyncCommand, IAsyncCommand<T>
    {
        readonly Func<T, Task> execute;

        public AsyncCommand(Func<T, Task> execute, Func<object, bool> canExecute = null, Action<Exception> onException = null,
            bool continueOnCapturedContext = false, bool allowsMultipleExecutions = true)
            : base(canExecute, onException, continueOnCapturedContext, allowsMultipleExecutions)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public Task ExecuteAsync(T parameter) => RunAsync(() => execute(parameter));

        public override void Execute(object parameter)
        {
            var value = ToParameter(parameter);
            FireAndForget(() => execute(value));
        }

        static T ToParameter(object parameter)
        {
            if (parameter is T value)
                return value;
            if (parameter == null && default(T) == null)
                return default;
            // Convertible values, such as a string "3" for an int T, are converted here with the
            // invariant culture, and anything else throws InvalidCastException; the toolkit does
            // not convert and throws its own InvalidCommandParameterException instead.
            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (parameter is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                return (T)Convert.ChangeType(parameter, target, System.Globalization.CultureInfo.InvariantCulture);
            throw new InvalidCastException($"Command parameter of type {parameter?.GetType().FullName ?? "null"} is not a {typeof(T).FullName}.");
        }
    }
}
