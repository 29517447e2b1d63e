/*
 * Enums for city hall upgrade state and for the primary and slot property kinds of tiles. Each
 * enum starts with None, so a default or zero value maps to None.
 */
namespace Belsavel.Game {

    /// <summary>
    /// UserGlobalCityHallInfoMessage stores this value as a plain int, so reordering these members
    /// changes how stored values are read.
    /// </summary>
    public enum CityHallUpgradeStatus 
    {
        None,
        InProgress,
        SpedUp
    }

    public enum TilePrimaryPropertyType
    {
        None,
        Colored,
        Special,
        DropIngredient,
        Deadweight,
        Breakable,
        BreakableSpillable,
        Alarm,
        BreakableMining,
        BreakableMiningRecipe,
        Gopher,
        FallingObstacle,
        Vortex,
        Spreadable,
        Morph,
        SuperBreakableMining,
        SuperBreakableMiningRecipe,
        SuperBreakable,
        BreakableOrangutan,
        Butterfly
    };

    public enum TileSlotPropertyType
    {
        None,
        DropTarget,
        Glass,
        Trapped,
        WallRight,
        WallTop,
        Chain,
        Honey,
        Butterfly,
        Plate
    }
}
