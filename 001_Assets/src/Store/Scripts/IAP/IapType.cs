namespace Store
{
    // kind of an in-app item
    public enum IapType
    {
        item,
        bundle
    }
}
