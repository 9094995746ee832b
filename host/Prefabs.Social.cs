// The prefab table's social part (see Prefabs.cs): the Facebook sign-in prompts, the friend's picture on a
// map marker, the gift windows (send a boost, ask for a life) with their rows, the inbox with its gift and
// request rows, and the win screen's Facebook button, friends leaderboard and "friend passed" popup.
using System;
using System.Collections.Generic;

namespace Host
{
    public static partial class Prefabs
    {
        /// <summary>
        /// Builds a clickable sprite whose onClick value is "call:" followed by the call string.
        /// Callers pass "Object.Method", with the object part set to the name of the window the
        /// button sits in. For example, Tap("CloseButton", "FBConsequences.CloseUiWindow") gives a
        /// CloseButton whose UIButton onClick is "call:FBConsequences.CloseUiWindow". The returned
        /// Obj can still be chained, as GiftWindow does with .Kids to put SelectAllMarker under
        /// SelectAllButton.
        /// </summary>
        static Obj Tap(string name, string call)
        {
            // The Set targets UIButton, which is one of the two components listed just before it,
            // so the field lands on a component this object actually has.
            return O(name, "UISprite", "UIButton").Set("UIButton", "onClick", "call:" + call);
        }

        // The friend picker (GiftWindowController): send a boost to, or ask a life of, the ticked friends.
        static Obj GiftWindow(string name, string type)
        {
            // Only the exact string "send" picks the SendGiftButton wired to ClickSendGiftsButton.
            // Any other type, including "ask", gets the AskGiftButton wired to ClickAskGiftButton.
            // The type string itself goes unchanged into _giftWindowType, so the two windows
            // differ in that field, their name and that one button.
            bool send = type == "send";
            // Each "find:" value names a child declared in the Kids list below (Friends, Boosts,
            // SelectAllMarker), so renaming a child means changing its find string too.
            // PanelFriendsScroll and _ScrollView both point at the same Friends scroll view. The
            // two "prefab:" values are keys of the SocialPrefabs table, so the send window and the
            // ask window share the same friend and boost row templates.
            return O(name, "UIPanel", "GiftWindowController")
                .Set("GiftWindowController", "_giftWindowType", type)
                .Set("GiftWindowController", "selectAllMarker", "find:SelectAllMarker")
                .Set("GiftWindowController", "PanelFriendsScroll", "find:Friends")
                .Set("GiftWindowController", "_ScrollView", "find:Friends")
                .Set("GiftWindowController", "_BoostsScrollView", "find:Boosts")
                .Set("GiftWindowController", "friendItemPrefab", "prefab:Prefabs/GiftFriendItem")
                .Set("GiftWindowController", "boostItemPrefab", "prefab:Prefabs/GiftBoostItem")
                .Kids(
                    O("Friends", "UIPanel", "UIScrollView"),
                    O("Boosts", "UIPanel", "UIScrollView"),
                    Tap("SelectAllButton", name + ".ClickSelectAllButton").Kids(O("SelectAllMarker", "UISprite")),
                    send ? Tap("SendGiftButton", name + ".ClickSendGiftsButton") : Tap("AskGiftButton", name + ".ClickAskGiftButton"),
                    Tap("CloseButton", name + ".CloseWindow"));
        }

        // An inbox row (giftItemInMessenges): who sent the gift or asked for a life, and its button.
        static Obj MessengeItem(string name, string click)
        {
            // The name argument is used three times: as the row's own name, as the
            // "_DragScrollView" find target (the row points at itself), and as the prefix of the
            // button's call. The click argument is both the button's child name and the method
            // name. For example, MessengeItem("MessengeItem", "ClickAcceptButton") makes a
            // ClickAcceptButton child with onClick "call:MessengeItem.ClickAcceptButton". The help
            // row differs only in its name and in ClickSendHelpButton. giftIconSizeForBoost is a
            // fixed 60 by 60 Vector2.
            return O(name, "UISprite", "UIDragScrollView", "giftItemInMessenges")
                .Set("giftItemInMessenges", "labelName", "find:SenderName")
                .Set("giftItemInMessenges", "userPictureTexture", "find:SenderPicture")
                .Set("giftItemInMessenges", "giftIconSprite", "find:GiftIcon")
                .Set("giftItemInMessenges", "acceptButtonLabel", "find:AcceptLabel")
                .Set("giftItemInMessenges", "giftNameLabel", "find:GiftName")
                .Set("giftItemInMessenges", "descriptionLabel", "find:Description")
                .Set("giftItemInMessenges", "_DragScrollView", "find:" + name)
                .Set("giftItemInMessenges", "giftIconSizeForBoost", new UnityEngine.Vector2(60, 60))
                .Kids(
                    O("SenderName", "UILabel"), O("SenderPicture", "UITexture"), O("GiftIcon", "UISprite"),
                    O("GiftName", "UILabel"), O("Description", "UILabel"),
                    Tap(click, name + "." + click).Kids(O("AcceptLabel", "UILabel")));
        }

        // The win screen's Facebook button (LevelCompletedWind): log in, or once logged in share the level.
        static Obj FbButtonOnWin()
        {
            // _otheElements starts as a new empty list of GameObjects rather than staying unset.
            // DepthController finds the button itself (FbButton), and _Label finds its only child.
            // The other two find values, LevelCompletedWind and LeaderBoard, name objects outside
            // this button's own subtree. LeaderBoard is the root name that LeaderBoard() builds.
            return O("FbButton", "UISprite", "ChangeAllElementsDepth", "FBButtonOnLevelCompleted")
                .Set("ChangeAllElementsDepth", "_otheElements", new List<UnityEngine.GameObject>())
                .Set("FBButtonOnLevelCompleted", "_Label", "find:FbLabel")
                .Set("FBButtonOnLevelCompleted", "LevelCompletedController", "find:LevelCompletedWind")
                .Set("FBButtonOnLevelCompleted", "_LeaderBoardController", "find:LeaderBoard")
                .Set("FBButtonOnLevelCompleted", "DepthController", "find:FbButton")
                .Kids(O("FbLabel", "UILabel"));
        }

        // The friends leaderboard of the level (LevelCompletedWind, the level info): its filter tabs, the rows
        // (Prefabs/LBItem) in a scroll view, and the buttons to the first row and to the player's.
        static Obj LeaderBoard()
        {
            // leaderBoardObject finds the LeaderBoard root itself. ScrollView and
            // ScrollViewTrnsform both find the same LeaderBoardScroll child, and Parent is the
            // component-less LeaderBoardRows inside it. Gap is set as the float -60f. The two
            // filter tabs differ only by dateFilter ("day" or "all"), and each points back to the
            // LeaderBoard root. The jump buttons call "LeaderBoard.GoToFirst" and
            // "LeaderBoard.GoToMe", whose object part matches the root's name.
            return O("LeaderBoard", "UIPanel", "LeaderBoardController")
                .Set("LeaderBoardController", "LBWhere", "inLevCompleted")
                .Set("LeaderBoardController", "leaderBoardObject", "find:LeaderBoard")
                .Set("LeaderBoardController", "ScrollView", "find:LeaderBoardScroll")
                .Set("LeaderBoardController", "ScrollViewTrnsform", "find:LeaderBoardScroll")
                .Set("LeaderBoardController", "Parent", "find:LeaderBoardRows")
                .Set("LeaderBoardController", "LbItemPrefab", "prefab:Prefabs/LBItem")
                .Set("LeaderBoardController", "Gap", -60f)
                .Set("LeaderBoardController", "GoToFirstButton", "find:GoToFirstButton")
                .Set("LeaderBoardController", "GoToMeButton", "find:GoToMeButton")
                .Kids(
                    O("TodayFilter", "UISprite", "leaderBoardDataFilterButton").Set("leaderBoardDataFilterButton", "dateFilter", "day")
                        .Set("leaderBoardDataFilterButton", "_LeaderBoardController", "find:LeaderBoard"),
                    O("AllTimeFilter", "UISprite", "leaderBoardDataFilterButton").Set("leaderBoardDataFilterButton", "dateFilter", "all")
                        .Set("leaderBoardDataFilterButton", "_LeaderBoardController", "find:LeaderBoard"),
                    O("LeaderBoardScroll", "UIPanel", "UIScrollView").Kids(O("LeaderBoardRows")),
                    Tap("GoToFirstButton", "LeaderBoard.GoToFirst"),
                    Tap("GoToMeButton", "LeaderBoard.GoToMe"));
        }

        /// <summary>
        /// Each call builds a fresh dictionary of social templates, and Prefabs.Table merges it in.
        /// Because SocialPrefabs comes after every other part except BoostsPrefabs and
        /// DevicePrefabs in that Merge call, its entries replace same-path entries from earlier
        /// parts.
        /// </summary>
        static Dictionary<string, Obj> SocialPrefabs()
        {
            // The keys compare case-insensitively. Because the initializer uses indexer
            // assignment, a repeated key overwrites the earlier entry instead of throwing. Several
            // entries reference each other through "prefab:" values: GiftWindow and AskGiftWindow
            // use GiftFriendItem and GiftBoostItem, MessengesWindow uses MessengeItem and
            // MessengeHelpItem, and LeaderBoard uses LBItem. Their key strings must therefore stay
            // in step.
            return new Dictionary<string, Obj>(StringComparer.OrdinalIgnoreCase)
            {
                // The prompt before the first Facebook login (SocialNetManager.TryConnectToFb).
                ["Prefabs/FBConsequencesPrefab"] = O("FBConsequences", "UIPanel", "FBConsequencesController").Kids(
                    Tap("SignInButton", "FBConsequences.SignIn"),
                    Tap("CloseButton", "FBConsequences.CloseUiWindow")),
                // A friend's picture on the marker of the friend's level (its first child shows the picture).
                ["UI/map-avaPrefab"] = O("map-ava", "UISprite").Set("UISprite", "spriteName", "ava_frame").Kids(O("FriendPicture", "UITexture")),
                // A row of the leaderboard: rank, picture, name and score.
                ["Prefabs/LBItem"] = O("LBItem", "UISprite", "UIDragScrollView", "LBItemController")
                    .Set("LBItemController", "_avatar", "find:LBPicture")
                    .Set("LBItemController", "name", "find:LBName")
                    .Set("LBItemController", "scoreLabel", "find:LBScore")
                    .Set("LBItemController", "position", "find:LBPosition")
                    .Set("LBItemController", "DragScrollView", "find:LBItem")
                    .Set("LBItemController", "DotsSprite", "find:LBDots")
                    .Kids(O("LBPosition", "UILabel"), O("LBPicture", "UITexture"), O("LBName", "UILabel"), O("LBScore", "UILabel"), O("LBDots", "UISprite")),
                // "You passed a friend" on the win screen (AheadFriendController.CheckAndShowPassFriendPrefab).
                ["UI/PassFriendPrefab"] = O("PassFriend", "UIPanel", "AheadFriendController")
                    .Set("AheadFriendController", "MyNameLabel", "find:MyName")
                    .Set("AheadFriendController", "FriendNameLabel", "find:FriendName")
                    .Set("AheadFriendController", "MyScoreLabel", "find:MyScore")
                    .Set("AheadFriendController", "FriendScoreLabel", "find:FriendScore")
                    .Kids(O("MyName", "UILabel"), O("MyScore", "UILabel"), O("FriendName", "UILabel"), O("FriendScore", "UILabel")),
                // The prompt to connect to Facebook on the win screen (ShowFBLoginWindowController.prefab).
                ["Prefabs/ConnectToFBWindow"] = O("ConnectToFBWindow", "UIPanel", "ConnectToFBWindow")
                    .Set("ConnectToFBWindow", "_Anchors", "find:FBDialog")
                    .Set("ConnectToFBWindow", "DialogSprite", "find:FBDialog")
                    .Set("ConnectToFBWindow", "DialogTween", "find:FBDialog")
                    .Set("ConnectToFBWindow", "SpiritSprite", "find:FBSpirit")
                    .Set("ConnectToFBWindow", "SpiritTween", "find:FBSpirit")
                    .Set("ConnectToFBWindow", "ButtonForTap", "find:ConnectButton")
                    .Kids(
                        O("FBSpirit", "UISprite", "TweenAlpha").Set("TweenAlpha", "onFinished", "call:ConnectToFBWindow.StartDialogAnimation"),
                        O("FBDialog", "UISprite", "UIAnchor", "TweenAlpha"),
                        Tap("ConnectButton", "ConnectToFBWindow.FBLogIn"),
                        Tap("NotNowButton", "ConnectToFBWindow.ClosePopUp")),
                // The gift button's window (OpenGiftWindowButton) and the lives window's ask (livespopp.AskWindowPrefab).
                ["Prefabs/GiftWindow"] = GiftWindow("GiftWindow", "send"),
                ["Prefabs/AskGiftWindow"] = GiftWindow("AskGiftWindow", "ask"),
                ["Prefabs/GiftFriendItem"] = O("GiftFriend", "UISprite", "UIDragScrollView", "friendItemControllerInGift")
                    .Set("friendItemControllerInGift", "name", "find:FriendName")
                    .Set("friendItemControllerInGift", "checkmark", "find:Checkmark")
                    .Kids(O("FriendName", "UILabel"), O("Checkmark", "UISprite")),
                ["Prefabs/GiftBoostItem"] = O("GiftBoost", "UISprite", "UIDragScrollView", "boostItemForGift")
                    .Set("boostItemForGift", "backSprite", "find:GiftBoost")
                    .Set("boostItemForGift", "iconSprite", "find:BoostIcon")
                    .Set("boostItemForGift", "_DragScrollView", "find:GiftBoost")
                    .Set("boostItemForGift", "lockedSpriteName", "gift_back_locked")
                    .Set("boostItemForGift", "unlockedSpriteName", "gift_back")
                    .Set("boostItemForGift", "ActiveSpriteName", "gift_back_active")
                    .Kids(O("BoostIcon", "UISprite"), O("lockIcon", "UISprite")),
                // The inbox (MessengesController.MessengesPrefab): the gifts tab and the asks-for-help tab.
                ["Prefabs/MessengesWindow"] = O("MessengesWindow", "UIPanel", "MessengesWindowController")
                    .Set("MessengesWindowController", "activeButtonSpriteName", "tab_active")
                    .Set("MessengesWindowController", "normalButtonSpriteName", "tab_normal")
                    .Set("MessengesWindowController", "InBoxButton", "find:InBoxButton")
                    .Set("MessengesWindowController", "AskedHelpButton", "find:AskedHelpButton")
                    .Set("MessengesWindowController", "InBoxButtonUIAnchor", "find:InBoxButton")
                    .Set("MessengesWindowController", "AskedHelpButtonUIAnchor", "find:AskedHelpButton")
                    .Set("MessengesWindowController", "MessengeItemPrefab", "prefab:Prefabs/MessengeItem")
                    .Set("MessengesWindowController", "MessengeHelpItemPrefab", "prefab:Prefabs/MessengeHelpItem")
                    .Set("MessengesWindowController", "InBoxItemsParent", "find:InBoxItems")
                    .Set("MessengesWindowController", "SendHelpItemsParent", "find:SendHelpItems")
                    .Set("MessengesWindowController", "InBoxContainer", "find:InBoxContainer")
                    .Set("MessengesWindowController", "SendHelpContainer", "find:SendHelpContainer")
                    .Set("MessengesWindowController", "ScrollViewForInBox", "find:InBoxContainer")
                    .Set("MessengesWindowController", "ScrollViewForSendHelp", "find:SendHelpContainer")
                    .Set("MessengesWindowController", "LabelDescriptionInHelp", "find:NoRequests")
                    .Set("MessengesWindowController", "Intstantiated_SendHelpMessenges", new List<giftItemInMessenges>())
                    .Set("MessengesWindowController", "InboxNameNormal", "find:InboxNameNormal")
                    .Set("MessengesWindowController", "InboxNameActive", "find:InboxNameActive")
                    .Set("MessengesWindowController", "SendHelpNameNormal", "find:SendHelpNameNormal")
                    .Set("MessengesWindowController", "SendHelpNameActive", "find:SendHelpNameActive")
                    .Set("MessengesWindowController", "TextForAcceptButton", "Accept")
                    .Set("MessengesWindowController", "TextForSendButton", "Send")
                    .Kids(
                        O("InBoxButton", "UISprite", "UIAnchor", "UIButton").Set("UIButton", "onClick", "call:MessengesWindow.SelectInboxMessenges")
                            .Kids(O("InboxNameNormal", "UILabel"), O("InboxNameActive", "UILabel")),
                        O("AskedHelpButton", "UISprite", "UIAnchor", "UIButton").Set("UIButton", "onClick", "call:MessengesWindow.SelectAskHelpMessenges")
                            .Kids(O("SendHelpNameNormal", "UILabel"), O("SendHelpNameActive", "UILabel")),
                        O("InBoxContainer", "UIPanel", "UIScrollView").Kids(
                            O("InBoxItems", "UIGrid"),
                            Tap("AcceptAllButton", "MessengesWindow.AcceptAllButton")),
                        O("SendHelpContainer", "UIPanel", "UIScrollView").Kids(
                            O("SendHelpItems", "UIGrid"),
                            O("NoRequests", "UILabel")),
                        Tap("CloseButton", "MessengesWindow.CloseWindow")),
                ["Prefabs/MessengeItem"] = MessengeItem("MessengeItem", "ClickAcceptButton"),
                ["Prefabs/MessengeHelpItem"] = MessengeItem("MessengeHelpItem", "ClickSendHelpButton"),
            };
        }
    }
}
