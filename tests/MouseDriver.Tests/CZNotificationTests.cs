using System.Collections.Generic;
using Xunit;

namespace WelleTia.Tests
{
    public class CZNotificationTests
    {
        private readonly List<object> received = new List<object>();

        /// <summary>
        /// Registers as a page does in Page_Loaded, which runs on every visit.
        /// </summary>
        private void Page_Loaded()
        {
            CZNotification.Add("TEST_ENABLE", obj =>
            {
                received.Add(obj);
            });
        }

        [Fact]
        public void Post_RunsEachObserverOnce_AndNoneOfAnotherName()
        {
            // Two registrations under one name must still give one call per Post; otherwise each
            // page visit would add another.
            Page_Loaded();
            Page_Loaded();

            CZNotification.Post("TEST_ENABLE", true);
            CZNotification.Post("TEST_OTHER", false);

            Assert.Equal(new object[] { true }, received);
        }
    }
}
