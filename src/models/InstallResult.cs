namespace AppReg.models
{
    /// <summary>
    /// Outcome of an install or remove
    /// </summary>
    public class InstallResult
    {
        public bool Result { get; }

        public string Message { get; }

        public InstallResult(bool result, string message)
        {
            Result = result;
            Message = message;
        }
    }
}
