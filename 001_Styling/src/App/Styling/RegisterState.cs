namespace App.Styling
{
    /// <summary>
    /// Where a registration stands; RegisterStateVisibilityConverter maps it to a visibility.
    /// </summary>
    internal enum RegisterState
    {
        None,
        CanRegister,
        IsRegisting,
        RegisterSuccess,
        RegisterOutOffNetWork,
        RegisterFailed,
        BlackOrWithOutAccount
    }
}
