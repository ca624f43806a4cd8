// Stand-in for the real-money store (the platform's app store behind Unity IAP): it never takes a payment, so every
// purchase answers "not paid". Only a test's own call (AnswerPaid) may make it answer paid.
namespace UnityEngine.Purchasing
{
    public static class Store
    {
        static bool paid;

        // For tests only: the answer the following purchases get.
        public static void AnswerPaid(bool answer) { paid = answer; }

        // Asks the store to charge the product; true when it was paid.
        public static bool Purchase(string productId)
        {
            Debug.Log("store: " + productId + (paid ? " paid" : " not paid"));
            return paid;
        }
    }
}
