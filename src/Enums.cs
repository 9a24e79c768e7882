/*
 * Identifiers shared across the game: UIID names the panels, which Views registers under these
 * names as strings. EventID keys EventSystem messages, and PageType picks the truck that the
 * upgrade panel handles.
 */
namespace SydaTia.Game
{
    public enum UIID
    {
        LogoPanel,
        WorldUIPanel,
        GamingPanel,
        OfflinePanel,
        EvolvePanel,
        ReDoublePanel,
        TrunckUpGradePanel,
    }

    public enum EventID
    {
        OnMoneyRefresh,
        OnUpgradeRefresh,
        OnExpAddrefresh,
        OnChooseRefresh,
        OnBirdBonusClick,
        OnTruckLevelUp,
        OnLevelUp,
        OnTruckSellLevelUp,
        OnPlayerLevelUp,
    }

    public enum PageType
    {
        Trunk,
        TrunkSell,
    }
}
