/*
 * Routes managed exceptions to one handler delegate set from outside, and turns exception handles
 * into text. SetupExceptionHandler stores the delegate and also registers HandleException with
 * MonoBehaviour's fast-call hook. Until a handler is set, HandleException does nothing. Each
 * report passes the exception as a new GCHandledObjects handle together with a formatted
 * description.
 */
namespace WinRTBridge
{
    using System;

    using BridgeInterface;

    public sealed class ExceptionHandling : IExceptionHandling
    {
        static ExceptionHandler _exceptionHandler;

        public void SetupExceptionHandler(ExceptionHandler handler)
        {
            _exceptionHandler = handler;
            UnityEngine.MonoBehaviour.SetupFastCallExceptionHandler(new UnityEngineInternal.FastCallExceptionHandler(HandleException));
        }

        /// <summary>
        /// Only type 0 throws, as a UnityException; any other value returns without throwing.
        /// </summary>
        public void RaiseException(int exceptionType, string exceptionMessage)
        {
            switch (exceptionType)
            {
                case 0:
                    throw new UnityEngine.UnityException(exceptionMessage);
            }
        }

        public ExceptionDescription GetExceptionDescription(long handleId)
        {
            ExceptionDescription exceptionDescription;

            var exceptionObject = GCHandledObjects.GCHandleToObject(handleId);

            // Defaults are filled in first, so every field of the struct is assigned and returned
            // even when the steps below fail.
            exceptionDescription.condition = "<Exception occured while getting exception description.";
            exceptionDescription.strippedStacktrace = "TODO";
            exceptionDescription.stacktrace = "TODO";
            exceptionDescription.errorNum = 0;
            exceptionDescription.file = "TODO";
            exceptionDescription.line = 0;
            try
            {
                // A handle to a non-exception object fails this cast, and -1 yields null, which
                // fails at GetType. Either way the error is reported with the handle id and the
                // defaults remain.
                var exception = (Exception)exceptionObject;
                exceptionDescription.condition = exception.GetType().Name + ": " + exception.Message;
                exceptionDescription.stacktrace = exception.StackTrace ?? "";  // stack trace is empty if exception is not yet thrown (things crash in the stack trace generation if it is null)
            }
            catch (Exception e) { HandleException(e, "GetExceptionDescription(" + handleId + ")"); }
            return exceptionDescription;
        }

        internal static void HandleException(Exception ex)
        {
            HandleException(ex, null);
        }

        internal static void HandleException(Exception ex, string additionalInfo)
        {
            if (_exceptionHandler != null && ex != null)
                _exceptionHandler(GCHandledObjects.ObjectToGCHandle(ex), String.Format("Exception: {0}\nType: {1}\nModule: {2}\nInnerException: {3}\nAdditionalInfo:{4}\n{5}",
                    ex.Message,
                    ex.GetType().FullName,
                    ex.Source,
                    ex.InnerException != null ? ex.InnerException.Message : "<No Data>",
                    additionalInfo != null ? additionalInfo : "<No Data>",
                    ex.StackTrace));
        }

        /// <summary>
        /// Reports and swallows any exception from action, so the caller carries on as if the
        /// action had succeeded.
        /// </summary>
        internal static void Invoke(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                HandleException(e);
            }
        }
    }
}
