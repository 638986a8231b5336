namespace DormeTix
{
    public enum InstallErrorHandle
    {
        NoError,
        Reboot,
        Cancelled,
        OtherInstalling,
        Failure,
        UnknowError
    }
}
