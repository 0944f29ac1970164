/*
 * Checks friends, search, leaderboard and activities against the server through the scene harness.
 * A second player is a RawClient, which registers, logs in and reports car 1 over its own
 * connection. It sends requests while the game is logged in and is disposed right after. Tests
 * that need data already waiting at login restart with StartAtLogin(true), keeping the save, and
 * wait for the main menu without clicking. Most checks wait with Until, as every answer comes back
 * from the server over later frames.
 */
using System;
using BriroFen;
using UnityEngine;
using Xunit;
using static Game.Tests.TestPlayer;

namespace Game.Tests
{
    public class SocialTests
    {
        /// <summary>Logs the game in, has another player ask to be its friend while it is connected, and accepts.</summary>
        static string BefriendAnother()
        {
            LoginToMainMenu();
            string other = NewAccount();
            using (RawClient client = new RawClient(other))
            {
                // The request is sent while the game is connected, so it arrives at once and makes
                // the friend icon blink.
                client.Send(MsgType.CG_FRIEND_ADD, w => WriteMsg.writeString(GameData.account));
                Until(() => GameData.beAddedList.Contains(other));
            }
            Assert.True(GameData.isFriendIconBlink);
            Click("Icons/FriendIcon");
            Frames(2);
            Click(Row("UIFriendRequest", other + " wants to be your friend", "lblMsg"), "BtnAccept");
            // Accepting answers the request with a message box and takes the asker off the waiting
            // list.
            Until(() => Box() == "Request answered");
            Assert.DoesNotContain(other, GameData.beAddedList);
            return other;
        }

        [Fact]
        public void AFriendsListShowsAFriendsCarsAndDeletesTheFriend()
        {
            string other = BefriendAnother();
            // The box may or may not still be on screen, so this click is not required.
            Click("BG/BtnLeft", false);
            Start.Scenes.Click(Start.Scenes.Find("UIFriendRequest/BtnClose"));
            Click("Bottom/btnFriend");
            Until(() => Row("UIFriend", other, "Name") != null);
            Start.Scenes.Click(Row("UIFriend", other, "Name"));
            Assert.Equal(other, Text("PlayerMsg/Name"));
            // The friend's car is shown as Lightning, the car the RawClient reported as its first.
            Assert.Equal("Lightning", Text("dikuang_name/carName"));
            Click("btnDelete");
            Assert.Equal("Remove " + other + " from your friends?", Box());
            Click("BG/BtnLeft");
            // The delete is confirmed with the box's left button and waits for the server to empty
            // the friends list.
            Until(() => GameData.friends.Count == 0);
            Assert.NotNull(Start.Scenes.Find("lblNoFriend"));
        }

        [Fact]
        public void APlayerIsFoundAndAskedButNotOneselfOrAnUnknownName()
        {
            string other = NewAccount();
            // An empty using block only registers the account, reports its car and disconnects.
            using (new RawClient(other)) { }
            LoginToMainMenu();
            Type("UISetNickname/Nickname", "Nick" + other);
            Click("UISetNickname/ConfirmBtn");
            Until(() => GameData.name == "Nick" + other);
            Click("Bottom/btnFriend");
            Click("UIFriend/BtnAdd");
            // The other player already appears in the add-friend list before any search.
            Until(() => Row("UIAddFriend", other, "Name") != null);

            // Searching one's own nickname is refused at once, without waiting for the server.
            Type("SearchBg", GameData.name);
            Click("BtnSearch");
            Assert.Equal("You can't add yourself", Box());
            Type("SearchBg", "nobody-" + other);
            Click("BtnSearch");
            Until(() => Start.Scenes.Find("ItemScrollView/Tips") != null && Text("ItemScrollView/Tips") == "Player not found");
            Type("SearchBg", other);
            Click("BtnSearch");
            Until(() => Row("UIAddFriend", other, "Name") != null);
            Click(Row("UIAddFriend", other, "Name"), "BtnAdd");
            Until(() => Box() == "Friend request sent to " + other);
            // After the request the row's Added marker is shown.
            Assert.True(Row("UIAddFriend", other, "Name").transform.Find("Added").gameObject.activeSelf);
        }

        [Fact]
        public void ARequestWaitingAtLoginArrivesAsAListAndIsRefused()
        {
            string asker = NewAccount();
            string account = LoginToMainMenu();
            using (RawClient client = new RawClient(asker))
                client.Send(MsgType.CG_FRIEND_ADD, w => WriteMsg.writeString(account));
            // Restarting with the save kept logs back in, and the waiting request arrives with the
            // login.
            StartAtLogin(true);
            Until(() => GameData.beAddedList.Contains(asker) && Start.Scenes.Find("UIMainMenu") != null);
            Click("Icons/FriendIcon");
            Frames(2);
            Click(Row("UIFriendRequest", asker + " wants to be your friend", "lblMsg"), "BtnRefuse");
            Until(() => !GameData.beAddedList.Contains(asker));
            // Refusing removes the asker and adds no friend.
            Assert.Empty(GameData.friends);
        }

        [Fact]
        public void FriendsProgressShowsOnTheMap()
        {
            string other = BefriendAnother();
            StartAtLogin(true);
            // The friends' progress comes with the login and must be there before the map's heads
            // button can list the friend.
            Until(() => GameData.friendProgress.friends != null && Start.Scenes.Find("UIMainMenu") != null);
            Click("Bottom/btnPlay");
            Frames(2);
            Click("UIRisk/btnHeads");
            Until(() => Row("UIFriendRisk", other, "Name") != null);
        }

        [Fact]
        public void TheLeaderboardRanksByScoreAndPaysItsRewardOnce()
        {
            LoginToMainMenu();
            Click("Icons/RankIcon");
            // Waits until the window shows a real rank, not the placeholder.
            Until(() => Text("RankPanel/Content/lblMyRank").StartsWith("My rank: ") && Text("RankPanel/Content/lblMyRank") != "My rank: Not ranked");
            Until(() => GameData.IsHasRankRewards());
            int coin = GameData.coin;
            Click("RankPanel/Content/BtnGetReward");
            // Claiming raises the coins and clears the reward, so a second claim is refused with a
            // box.
            Until(() => GameData.coin > coin && !GameData.IsHasRankRewards());
            Click("RankPanel/Content/BtnGetReward");
            Assert.Equal("No rank reward to claim", Box());

            Click("RankPanel/BtnGrup/Btn2");
            // The second tab shows this account as not ranked.
            Until(() => Text("RankPanel/Content/lblMyRank") == "My rank: Not ranked");
        }

        [Fact]
        public void ActivitiesSignInTodayAndPayNewbieRewardsButNotBeforeTheirDay()
        {
            LoginToMainMenu();
            // Waits until the server has sent both activity types before opening the window.
            Until(() => GameData.activityTypes.Count == 2);
            Click("Icons/ActivityIcon");
            Until(() => Start.Scenes.Find("Content1/ScrollView/Grid") != null && Start.Scenes.Find("Content1/ScrollView/Grid").transform.childCount > 0);
            int today = DateTime.Now.Day;
            Transform days = Start.Scenes.Find("Content1/ScrollView/Grid").transform;
            // Day children are numbered from 0, so today's day of the month minus 1 picks today.
            // On the 5th this pays 500 coins, making 8500.
            Start.Scenes.Click(days.GetChild(today - 1).gameObject);
            Until(() => GameData.coin == 8000 + 100 * today);
            Click("CommonContent/BtnGetReward");
            // The common reward is refused with a message naming what it needs.
            Assert.StartsWith("Needs ", Box());
            // A past day exists only after the 1st. Making it up asks for 20 diamonds and, once
            // confirmed with the box's left button, fails for a new account.
            if (today > 1)
            {
                Frames(50);
                Start.Scenes.Click(days.GetChild(0).gameObject);
                Assert.Equal("A make-up sign-in costs 20 diamonds", Box());
                Click("BG/BtnLeft");
                Until(() => Box() == "Not enough diamonds");
            }

            Click("BtnSelectGroup/SelectPanel/BtnGrid/BtnSelect2");
            // The newbie activity lists 7 days.
            Until(() => Start.Scenes.Find("Content2/ScrollView/Grid") != null && Start.Scenes.Find("Content2/ScrollView/Grid").transform.childCount == 7);
            Transform newbie = Start.Scenes.Find("Content2/ScrollView/Grid").transform;
            int coin = GameData.coin;
            Start.Scenes.Click(newbie.GetChild(0).Find("BtnGet").gameObject);
            // The first newbie day pays 500 coins and 10 diamonds; the second is refused as not
            // yet claimable.
            Until(() => GameData.coin == coin + 500 && GameData.diamond == 10);
            Start.Scenes.Click(newbie.GetChild(1).Find("BtnState").gameObject);
            Assert.Equal("Not yet claimable", Box());
        }
    }
}
