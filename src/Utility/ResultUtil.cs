namespace Zenranix.Modeler.Utility
{
    public static class ResultUtil
    {
        /// <summary>
        /// Shows the error message of a failed result; returns whether it failed. Successful and
        /// cancelled results show nothing.
        /// </summary>
        public static bool ShowErrorDialog(Result result)
        {
            if (!result.Failed)
                return false;
            if (result.Exception != null)
                Dialogs.Error(result.ErrorMessage, result.Exception.ToString());
            else
                Dialogs.Error(result.ErrorMessage);
            return true;
        }
    }

    public partial class Result
    {
        /// <summary>
        /// See <see cref="ResultUtil.ShowErrorDialog"/>.
        /// </summary>
        public bool ShowErrorDialog()
        {
            return ResultUtil.ShowErrorDialog(this);
        }
    }
}
