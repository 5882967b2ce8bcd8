// Stands in for Plugin.StoreReview's CrossStoreReview: review requests are counted.
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.StoreReview
{
    public static class CrossStoreReview
    {
        internal static int _reviewRequestCount;

        public static StoreReviewImplementation Current { get; } = new StoreReviewImplementation();

        /// <summary>
        /// How many times the app asked for a store review.
        /// </summary>
        public static int ReviewRequestCount => _reviewRequestCount;
    }

    public class StoreReviewImplementation
    {
        public Task RequestReview(bool testMode)
        {
            Interlocked.Increment(ref CrossStoreReview._reviewRequestCount);
            return Task.CompletedTask;
        }
    }
}
