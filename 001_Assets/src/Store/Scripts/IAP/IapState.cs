namespace Store
{
    // state of an in-app item
    public enum IapState
    {
        undef,
        available,
        purchased,
        hidden
    }
}
