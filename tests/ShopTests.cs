/*
 * Drives the title scene's shop through its buttons and checks coins, gems, shop rows, loadout
 * flags and the visible cards after each purchase. The constructor boots a fresh engine and builds
 * the top bar, the loadout button and the shop with generated child parts, then activates the
 * title manager holding them. ItemCard and ResourceCard place cards bound to shop rows into the
 * shop's grids. ClickThenOK fires a card's button and then the popup's OK, as a player would.
 * xUnit constructs a new ShopTests for every test, so each test starts from this freshly booted
 * state.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    readonly DataManager m_Data;
    readonly MainTitleUIManager m_Title;
    readonly MainTopBarPanel m_TopBar;
    readonly PlayerSettingsButton m_SettingsButton;
    readonly ShopPanel m_Shop;

    // The title scene's shop part: the title with its top bar and loadout button, the shop with its grids, popups, shopkeeper and merchant.
    public ShopTests()
    {
        TestScene.Boot();
        m_Data = TestScene.Data;

        // The panel is created inactive and filled before activation, so its startup code sees
        // every part set.
        m_TopBar = Fill(TestScene.Create<MainTopBarPanel>());
        m_TopBar.gameObject.SetActive(true);
        m_SettingsButton = Fill(TestScene.Make<PlayerSettingsButton>());

        m_Shop = TestScene.Create<ShopPanel>();
        // The grids, popups, shopkeeper and merchant are assigned before Fill(m_Shop) at the end,
        // because Fill leaves fields that are already set alone.
        m_Shop.m_CharacterGrid = TestScene.Make<GridLayoutGroup>(m_Shop.transform).transform;
        m_Shop.m_ElevatorGrid = TestScene.Make<GridLayoutGroup>(m_Shop.transform).transform;
        m_Shop.m_ResourcesGrid = TestScene.Make<GridLayoutGroup>(m_Shop.transform).transform;
        m_Shop.m_BuyItemPopup = Fill(TestScene.Create<BuyItemPopup>(m_Shop.transform));
        m_Shop.m_BuyResourcesPopup = Fill(TestScene.Create<BuyResourcesPopup>(m_Shop.transform));
        m_Shop.m_Ambassador = TestScene.Create<Ambassador>(m_Shop.transform);
        // The shopkeeper's spoken line is read from this Text, as the greeting test does.
        m_Shop.m_Ambassador.gameObject.AddComponent<Text>();
        m_Shop.m_Ambassador.gameObject.SetActive(true);
        m_Shop.m_Merchant = TestScene.Create<Merchant>(m_Shop.transform);
        // The merchant's Purchase and NotPurchase flags are read from this Animator through
        // MerchantAnimator.
        m_Shop.m_Merchant.gameObject.AddComponent<Animator>();
        // The object is active when created; the merchant test expects it hidden on a visit
        // without a purchase until AnimationComplete.
        m_Shop.m_Merchant.m_ShopButton = new GameObject("ShopButton");
        m_Shop.m_Merchant.gameObject.SetActive(true);
        Fill(m_Shop);

        // The title manager is activated only after its top bar, loadout button and shop are
        // assigned.
        m_Title = TestScene.Create<MainTitleUIManager>();
        m_Title.m_MainTopBarPanel = m_TopBar;
        m_Title.m_PlayerSettingsButton = m_SettingsButton;
        m_Title.m_ShopPanel = m_Shop;
        m_Title.gameObject.SetActive(true);
        // This runs last, once the title manager is active and holds this button.
        m_SettingsButton.InitializePlayerSettingsButton();
    }

    Animator MerchantAnimator
    {
        get { return m_Shop.m_Merchant.GetComponent<Animator>(); }
    }

    // As a prefab would: each unset UI field gets a child object, images, texts and buttons active, plain objects inactive.
    static T Fill<T>(T component) where T : Component
    {
        component.gameObject.AddComponent<RectTransform>();
        // Only public instance fields of the runtime type are seen, so private fields stay unset.
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            Type type = field.FieldType;
            bool isPart = type == typeof(GameObject) || type == typeof(Transform) || type == typeof(Image) || type == typeof(Text) || type == typeof(Button);
            // A field already set is kept, so callers assign the parts they wire up themselves
            // before calling Fill. Fields of other types, such as popups or sliders, are never
            // touched.
            if (!isPart || field.GetValue(component) != null)
            {
                continue;
            }
            GameObject part = new GameObject(field.Name);
            part.transform.SetParent(component.transform);
            if (type == typeof(GameObject))
            {
                // Plain objects start inactive, so a flag object such as a sold-out marker or a
                // new badge reads false until the code under test shows it.
                part.SetActive(false);
                field.SetValue(component, part);
            }
            else if (type == typeof(Transform))
            {
                field.SetValue(component, part.transform);
            }
            else
            {
                // AddComponent(type) returns the new Image, Text or Button, which is stored in the
                // field; these parts stay active.
                field.SetValue(component, part.AddComponent(type));
                if (type == typeof(Image))
                {
                    part.AddComponent<SetAutoAnchorsStretch>();
                    part.AddComponent<SetSizeAccordingToResolution>();
                }
            }
        }
        return component;
    }

    BuyItem ItemCard(int type, int index)
    {
        // Type 0 puts the card in the character grid and any other type in the elevator grid;
        // index picks the row within that type.
        BuyItem card = Fill(TestScene.Create<BuyItem>(type == 0 ? m_Shop.m_CharacterGrid : m_Shop.m_ElevatorGrid));
        card.gameObject.SetActive(true);
        // Binds the card to the shop row for (type, index) and to the shared item popup that every
        // item card opens.
        card.LoadBuyItem(m_Data.FindShopData(type, index), m_Shop.m_BuyItemPopup, m_Shop.m_Blocker);
        return card;
    }

    BuyResources ResourceCard(int type, int index)
    {
        BuyResources card = Fill(TestScene.Create<BuyResources>(m_Shop.m_ResourcesGrid));
        card.gameObject.SetActive(true);
        // Resource cards open the resources popup instead of the item popup.
        card.LoadBuyResources(m_Data.FindShopData(type, index), m_Shop.m_BuyResourcesPopup);
        return card;
    }

    static void ClickThenOK(Button card, Button ok)
    {
        // UnityEvent.Invoke runs the listeners even when the Button is disabled, so this also
        // reaches cards the shop has switched off.
        card.onClick.Invoke();
        ok.onClick.Invoke();
    }

    string[] AmbassadorLines(int group)
    {
        // Returns the three description lines of one ETC group. Groups 0 to 3 follow the menu
        // order Character, Elevator, ComingSoon, Resources, and group 4 holds the opening
        // greeting.
        return Enumerable.Range(0, 3).Select(i => m_Data.FindETCData(group, i).GetDescription).ToArray();
    }

    [Fact]
    public void BuyingACharacterWithCoinsOwnsItMarksItNewAndRefreshesEveryCard()
    {
        m_Data.WriteUserData("myCoin", "60000");
        m_Title.OpenTheShop();
        BuyItem card = ItemCard(0, 1);
        BuyItem dearer = ItemCard(0, 2);
        // Refreshes every card against the current coins; both cards start usable at 60000 coins.
        MainTitleUIManager.AllDataUpdate();
        Assert.True(dearer.m_ItemButton.enabled);
        BuyItemPopup popup = m_Shop.m_BuyItemPopup;

        card.m_ItemButton.onClick.Invoke();
        Assert.True(popup.gameObject.activeSelf);
        // Character row (0,1) costs 30000, which is shown with a thousands separator.
        Assert.Equal("30,000", popup.m_PriceText.text);
        Assert.Equal(MainTitleUIManager.CurrentState.ShopPopup, m_Title.GetCurrentState());
        popup.m_OKButton.onClick.Invoke();

        // 60000 minus 30000 leaves 30000, and the top bar shows it at once.
        Assert.Equal(30000, m_Data.GetMyCoin);
        Assert.Equal("30,000", m_TopBar.m_CoinText.text);
        Assert.False(popup.gameObject.activeSelf);
        Assert.Equal(MainTitleUIManager.CurrentState.Shop, m_Title.GetCurrentState());
        Assert.True(card.m_SoldOut.activeSelf);
        Assert.False(card.m_ItemButton.enabled);
        Assert.True(m_Data.FindCharacterData(1).isNew);
        // A character purchase flags loadout row 0 as new and raises its count from 1 to 2, which
        // lights the loadout button's badge.
        Assert.True(m_Data.FindPlayerSettingsData(0).isNew);
        Assert.Equal(2, m_Data.FindPlayerSettingsData(0).currentCount);
        Assert.True(m_SettingsButton.m_IsNew.activeSelf);
        Assert.True(MerchantAnimator.GetBool("Purchase"));
        // The dearer card was usable at 60000 coins and is off at 30000, so its price lies between
        // the two. The purchase refreshed it without another AllDataUpdate call.
        Assert.False(dearer.m_ItemButton.enabled);
        Assert.Equal(Color.red, dearer.m_PriceText.color);
        // A fresh instance confirms that the sold-out flag reached storage.
        DataManager reloaded = new DataManager();
        reloaded.DataAllLoad();
        Assert.True(reloaded.FindShopData(0, 1).isSoldOut);
        // No engine error was recorded over the whole flow.
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void BuyingAnElevatorWithGemsPaysGemsAndOwnsIt()
    {
        m_Data.WriteUserData("myDia", "60");
        m_Title.OpenTheShop();
        BuyItem card = ItemCard(1, 3);

        ClickThenOK(card.m_ItemButton, m_Shop.m_BuyItemPopup.m_OKButton);

        // Elevator row (1,3) costs 50 gems: 60 minus 50 leaves 10, and loadout row 1 now counts 2.
        Assert.Equal(10, m_Data.GetMyDia);
        Assert.True(m_Data.FindShopData(1, 3).isSoldOut);
        Assert.True(m_Data.FindElevatorData(3).isNew);
        Assert.Equal(2, m_Data.FindPlayerSettingsData(1).currentCount);
        Assert.True(card.m_SoldOut.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ShortOfCoinsOrGemsTheCardsAreOffAndTheItemPopupChangesNothing()
    {
        m_Data.WriteUserData("myCoin", "20000");
        m_Data.WriteUserData("myDia", "40");
        m_Title.OpenTheShop();
        BuyItem coinCard = ItemCard(0, 1);
        BuyItem gemCard = ItemCard(1, 3);
        BuyItemPopup popup = m_Shop.m_BuyItemPopup;
        MainTitleUIManager.AllDataUpdate();
        // 20000 coins is below the 30000 character price and 40 gems is below the 50-gem price.
        // Both cards are therefore off, and the gem card's price shows in red.
        Assert.False(coinCard.m_ItemButton.enabled);
        Assert.Equal(Color.red, gemCard.m_PriceText.color);

        // The disabled card still opens the popup through Invoke, but OK leaves the popup open and
        // buys nothing.
        ClickThenOK(coinCard.m_ItemButton, popup.m_OKButton);
        Assert.True(popup.gameObject.activeSelf);
        popup.OnClickCloseButton();
        Assert.False(popup.gameObject.activeSelf);
        Assert.Equal(MainTitleUIManager.CurrentState.Shop, m_Title.GetCurrentState());
        // The gem card goes through the same refused OK, and after both attempts no balance, row
        // or flag has changed.
        ClickThenOK(gemCard.m_ItemButton, popup.m_OKButton);

        Assert.Equal(20000, m_Data.GetMyCoin);
        Assert.Equal(40, m_Data.GetMyDia);
        Assert.False(m_Data.FindShopData(0, 1).isSoldOut);
        Assert.False(m_Data.FindShopData(1, 3).isSoldOut);
        // The count is still 1, its value before any character purchase.
        Assert.Equal(1, m_Data.FindPlayerSettingsData(0).currentCount);
        Assert.False(m_Data.FindPlayerSettingsData(3).isNew);
        Assert.False(coinCard.m_SoldOut.activeSelf);
        Assert.False(gemCard.m_SoldOut.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void SkillUpgradeRaisesTheLevelAtTheNextPriceUntilSoldOutAtFour()
    {
        m_Data.WriteUserData("myCoin", "100000");
        m_Title.OpenTheShop();
        BuyResources card = ResourceCard(3, 0);
        BuyResources notOwned = ResourceCard(3, 1);
        Button ok = m_Shop.m_BuyResourcesPopup.m_OKButton;
        MainTitleUIManager.AllDataUpdate();
        Assert.True(card.m_ItemButton.enabled);
        // At the start only the first card of this type is usable.
        Assert.False(notOwned.m_ItemButton.enabled);
        // The card shows the level a purchase would reach, one above the current level 1.
        Assert.Equal("2", card.m_NextLevel.text);

        // Prices climb by 5000 per level. 5000 takes level 1 to 2 (100000 to 95000), 10000 takes
        // it to 3 (85000), and 15000 takes it to 4 (70000).
        ClickThenOK(card.m_ItemButton, ok);
        Assert.Equal(2, m_Data.FindCharacterData(0).GetSkillLevel);
        Assert.Equal(95000, m_Data.GetMyCoin);
        // The price is a float, hence the 10000f.
        Assert.Equal(10000f, m_Data.FindShopData(3, 0).price);
        Assert.Equal("3", card.m_NextLevel.text);
        ClickThenOK(card.m_ItemButton, ok);
        Assert.Equal(85000, m_Data.GetMyCoin);
        Assert.Equal(15000f, m_Data.FindShopData(3, 0).price);
        ClickThenOK(card.m_ItemButton, ok);

        Assert.Equal(4, m_Data.FindCharacterData(0).GetSkillLevel);
        Assert.Equal(70000, m_Data.GetMyCoin);
        // At level 4 the row is sold out, the card is off and the popup is closed.
        Assert.True(m_Data.FindShopData(3, 0).isSoldOut);
        Assert.True(card.m_SoldOut.activeSelf);
        Assert.False(card.m_ItemButton.enabled);
        Assert.False(m_Shop.m_BuyResourcesPopup.gameObject.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void CoinPackPaidWithGemsCreditsFiveThousandCoins()
    {
        m_Data.WriteUserData("myDia", "10");
        m_Title.OpenTheShop();
        // Row (4,4) exchanges 10 gems for 5000 coins.
        BuyResources card = ResourceCard(4, 4);

        ClickThenOK(card.m_ItemButton, m_Shop.m_BuyResourcesPopup.m_OKButton);

        Assert.Equal(0, m_Data.GetMyDia);
        Assert.Equal(5000, m_Data.GetMyCoin);
        Assert.Equal("5,000", m_TopBar.m_CoinText.text);
        // The purchase flags loadout row 4 as new, and the merchant plays its purchase animation.
        Assert.True(m_Data.FindPlayerSettingsData(4).isNew);
        Assert.True(MerchantAnimator.GetBool("Purchase"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void CashPacksCreditNothingUnpaidAndTheirCoinsOrGemsOncePaid()
    {
        m_Title.OpenTheShop();
        BuyResources card = ResourceCard(4, 5);
        Button ok = m_Shop.m_BuyResourcesPopup.m_OKButton;

        // Without approval the cash pack pays out nothing and sets no flag. The popup stays open,
        // so OK can be pressed again.
        ClickThenOK(card.m_ItemButton, ok);
        Assert.Equal(0, m_Data.GetMyCoin);
        Assert.False(m_Data.FindPlayerSettingsData(4).isNew);

        // Approval is given again before the gem pack below.
        UnityPurchasing.HostApproveNextPurchase();
        ok.onClick.Invoke();
        // Once approved, pack (4,5) credits 50000 coins, and pack (4,6) below credits 100 gems.
        Assert.Equal(50000, m_Data.GetMyCoin);
        Assert.Equal("50,000", m_TopBar.m_CoinText.text);
        Assert.True(m_Data.FindPlayerSettingsData(4).isNew);

        UnityPurchasing.HostApproveNextPurchase();
        ClickThenOK(ResourceCard(4, 6).m_ItemButton, ok);
        Assert.Equal(100, m_Data.GetMyDia);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void OpeningTheShopGreetsOverTheCharactersAndEachSectionHasItsOwnLines()
    {
        Text line = m_Shop.m_Ambassador.GetComponent<Text>();
        // The sections are ordered as the menu names below, so sections[i] is the one menu i
        // should show.
        GameObject[] sections = { m_Shop.m_CharacterMenu, m_Shop.m_ElevatorMenu, m_Shop.m_ComingSoonMenu, m_Shop.m_ResourcesMenu };

        m_Title.OpenTheShop();
        Assert.Equal(MainTitleUIManager.CurrentState.Shop, m_Title.GetCurrentState());
        Assert.True(m_Shop.m_CharacterMenu.activeSelf);
        // The opening greeting comes from group 4 while the character section is shown.
        Assert.Contains(line.text, AmbassadorLines(4));

        string[] menus = { "Character", "Elevator", "ComingSoon", "Resources" };
        for (int i = 0; i < menus.Length; i++)
        {
            m_Shop.OnClickMenu(menus[i]);
            Assert.Contains(line.text, AmbassadorLines(i));
            // Single throws unless exactly one section is active, so each menu click also hides
            // the other three.
            Assert.Equal(sections[i], sections.Single(s => s.activeSelf));
        }

        m_Shop.OnClickClose();
        Assert.False(m_Shop.gameObject.activeSelf);
        Assert.Equal(MainTitleUIManager.CurrentState.Lobby, m_Title.GetCurrentState());
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void MerchantSulksOnAVisitWithoutPurchaseAndNotAfterOne()
    {
        Merchant merchant = m_Shop.m_Merchant;

        m_Title.OpenTheShop();
        // With row 4 not flagged, opening the shop sets NotPurchase and hides the shop button
        // until the animation event AnimationComplete.
        Assert.True(MerchantAnimator.GetBool("NotPurchase"));
        Assert.False(merchant.m_ShopButton.activeSelf);
        merchant.AnimationComplete();
        Assert.True(merchant.m_ShopButton.activeSelf);
        m_Shop.OnClickClose();

        // The trigger is cleared so the next check shows whether the second visit set it again.
        MerchantAnimator.ResetTrigger("NotPurchase");
        // every purchase marks row 4 new
        m_Data.WritePlayerSettingsData(4, "isNew", "true");
        m_Title.OpenTheShop();

        Assert.False(MerchantAnimator.GetBool("NotPurchase"));
        Assert.True(merchant.m_ShopButton.activeSelf);
        // Opening the shop clears the flag after reading it.
        Assert.False(m_Data.FindPlayerSettingsData(4).isNew);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void LoadoutWritesTheChosenCharacterElevatorAndPetForTheNextStart()
    {
        // a stale pet choice, so the write of the only pet shows
        m_Data.WriteUserData("currentlyPet", "3");
        TestScene.Make<Player_Main>();
        // left inactive: its Awake builds previews from prefabs
        CurrentSettings current = TestScene.Create<CurrentSettings>();
        // Character 2, elevator 3 and pet 0 are the choices whose stored values the reload checks.
        current.m_CurrentlyUseCharacter = m_Data.FindCharacterData(2);
        current.m_CurrentlyUseElevator = m_Data.FindElevatorData(3);
        current.m_CurrentlyUsePet = m_Data.FindPetData(0);
        SettingMainView view = TestScene.Create<SettingMainView>();
        view.m_CurrentSettings = current;
        view.gameObject.SetActive(true);

        try
        {
            view.WriteCharacterSettings();
        }
        catch (ArgumentException)
        {
            // after the write, the title's character preview needs a prefab, which is not here
        }
        view.WriteElevatorSettings();
        view.WritePetSettings();

        // Each Write method stored its choice, even the character write whose later preview step
        // threw.
        DataManager reloaded = new DataManager();
        reloaded.DataAllLoad();
        Assert.Equal(2, reloaded.GetCurrentlyCharacter);
        Assert.Equal(3, reloaded.GetCurrentlyElevator);
        Assert.Equal(0, reloaded.GetCurrentlyPet);
    }
}
