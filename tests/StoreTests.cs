/*
 * Drives the game through a text harness that runs commands and reads back rendered lines,
 * checking the store's bomb count, pack prices and enabled state, purchase outcomes, support-code
 * redemption against a local promo server, and the support mail link. Each test starts from fresh
 * prefs from Harness.NewPrefs. StandInStore's static Failure and Paid fields and PlayerPrefs
 * persist between commands, so a setting made in one step carries into the later steps of the same
 * test.
 */
using System.IO;
using System.Linq;
using GameEngine;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    public class StoreTests
    {
        [Fact]
        public void StoreShowsBombsAndSellsLoadedPacks()
        {
            var player = Harness.Start(Harness.NewPrefs());
            player.Run("store");
            // A fresh player starts with 10 bombs.
            Assert.Equal("[store] bombs 10", player.Line("[store]"));
            Assert.Equal("  bombs10: 0.99 USD (enabled)", player.Line("  bombs10"));
            Assert.Equal("  bombs100: 6.99 USD (enabled)", player.Line("  bombs100"));
            Assert.Equal("  ad: WATCH AD (disabled)", player.Line("  ad"));
            // The ad button renders as disabled, and running "ad" anyway returns a reply starting
            // "disabled: Ad".
            Assert.StartsWith("disabled: Ad", player.Run("ad"));

            // The menu command switches a single pack off and back on, and the rendered line
            // follows each change.
            player.Run("menu bombs50 Deactivate");
            Assert.Equal("  bombs50: 3.99 USD (disabled)", player.Line("  bombs50"));
            player.Run("menu bombs50 Activate");
            Assert.Equal("  bombs50: 3.99 USD (enabled)", player.Line("  bombs50"));
        }

        [Fact]
        public void BuyingAPackIsRefusedCancelledOrPaid()
        {
            var player = Harness.Start(Harness.NewPrefs());
            player.Run("store");
            // With StandInStore left at its defaults, the payment is declined and the error offers
            // ok and mail buttons. Running "ok" closes it before the next purchase.
            player.Run("buy bombs10");
            Assert.Equal("[message] ERROR: The purchase of bombs.pack10 failed: PaymentDeclined.  [ok] [mail]", player.Line("[message]"));
            player.Run("ok");

            // A UserCancelled failure leaves no message on screen at all.
            StandInStore.Failure = PurchaseFailureReason.UserCancelled;
            player.Run("buy bombs10");
            Assert.Null(player.Line("[message]"));

            // Once Paid is set, buying bombs50 raises the count from 10 to 60, sets the "da" pref
            // to 1 and mentions DISABLED ADS.
            StandInStore.Paid = true;
            player.Run("buy bombs50");
            Assert.Equal("[store] bombs 60", player.Line("[store]"));
            Assert.Contains("DISABLED ADS", player.Line("[message]"));
            Assert.Equal(1, PlayerPrefs.GetInt("da"));
            player.Run("ok");
            // A second paid purchase takes 60 to 70, and this time the message lacks the DISABLED
            // ADS note.
            player.Run("buy bombs10");
            Assert.Equal("[store] bombs 70", player.Line("[store]"));
            Assert.DoesNotContain("DISABLED ADS", player.Line("[message]"));
        }

        [Fact]
        public void SupportCodesAreAskedOnceAGroup()
        {
            var codes = Path.GetTempFileName();
            // Each line holds a code followed by two numbers. The asserts show GIFT-SPRING-10
            // granting 10 bombs and NOADS-FRIEND-1 setting "da".
            File.WriteAllLines(codes, new[] { "GIFT-SPRING-10 0 10", "GIFT-SPRING-20 0 20", "NOADS-FRIEND-1 1 0" });
            var listener = PromoServer.Program.Start(18185, codes);
            try
            {
                var player = Harness.Start(Harness.NewPrefs(), "http://127.0.0.1:18185/");
                player.Run("store");
                Assert.Equal("  code \"\"", player.Line("  code"));
                // The code is typed in lowercase, but the message shows it in uppercase, and the
                // promocodes pref stores it with a trailing semicolon.
                player.Run("code gift-spring-10");
                Assert.Equal("  code \"gift-spring-10\"  [submit]", player.Line("  code"));
                player.Run("submit");
                Assert.Equal("[store] bombs 20", player.Line("[store]"));
                Assert.StartsWith("[message] INFO: Support code GIFT-SPRING-10 activated. / You got 10 bombs.", player.Line("[message]"));
                Assert.Equal("GIFT-SPRING-10;", PlayerPrefs.GetString("promocodes"));
                player.Run("ok");

                // With the server stopped, GIFT-SPRING-20 is refused as well, although only
                // GIFT-SPRING-10 was redeemed, because both belong to the same group.
                listener.Stop();
                foreach (var code in new[] { "GIFT-SPRING-10", "GIFT-SPRING-20" })
                {
                    player.Run("code " + code);
                    player.Run("submit");
                    Assert.Equal("[message] INFO: Support code " + code + " or code group already activated.  [ok]", player.Line("[message]"));
                    player.Run("ok");
                }
                // An unredeemed code cannot be looked up while the server is down, so it is
                // reported as not found.
                player.Run("code NOADS-FRIEND-1");
                player.Run("submit");
                Assert.Equal("[message] ERROR: Support code NOADS-FRIEND-1 not found.  [ok] [mail]", player.Line("[message]"));
                player.Run("ok");

                listener = PromoServer.Program.Start(18185, codes);
                player.Run("code NOADS-FRIEND-1");
                player.Run("submit");
                // NOADS-FRIEND-1 sets "da" to 1 and leaves the bomb count at 20.
                Assert.Equal(1, PlayerPrefs.GetInt("da"));
                Assert.Equal("[store] bombs 20", player.Line("[store]"));
                player.Run("ok");
                player.Run("code UNKNOWN-1");
                player.Run("submit");
                Assert.Equal("[message] ERROR: Support code UNKNOWN-1 not found.  [ok] [mail]", player.Line("[message]"));
            }
            finally
            {
                // This stops whichever listener is current, which after the restart is the second
                // one.
                listener.Stop();
            }
        }

        [Fact]
        public void MailToSupportEscapesTheMessage()
        {
            var player = Harness.Start(Harness.NewPrefs());
            player.Run("store");
            // The space-containing code "a b" fails and produces an error, which gives the mail
            // command a message to send.
            player.Run("code a b");
            player.Run("submit");
            var url = player.Run("mail").Split('\n').Single(l => l.StartsWith("url "));
            // Spaces and brackets are percent-escaped in both subject and body, and the code
            // appears uppercased as "A B".
            Assert.Equal("url mailto:support@company.example?subject=Support%20request%20%5Bv1.0.0%5D&body=Support%20code%20A%20B%20not%20found.", url);
        }
    }
}
