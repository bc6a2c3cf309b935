namespace ElleLia.Helpers
{
    public delegate bool BoolDelegate();

    public static class BoolDelegateExtensions
    {
        /// <summary>
        /// True when every subscriber answers true; each one is asked.
        /// </summary>
        public static bool InvokeAllMembers(this BoolDelegate p_delegate)
        {
            var result = true;
            foreach (BoolDelegate member in p_delegate.GetInvocationList())
            {
                result &= member();
            }

            return result;
        }
    }
}
