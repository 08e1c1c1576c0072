namespace Renvefen.Framework
{
    //  Implemented by objects that can check their own setup.
    //
    public interface IVerify
    {
        /// <summary>
        /// Results are reported through the passed-in args, not a return value.
        /// </summary>
        void Verify(VerifyArgs args);
    }
}
