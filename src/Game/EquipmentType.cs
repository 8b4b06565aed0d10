namespace Belsavel.Game
{
    /// <summary>
    /// Shop category indices with a meaning of their own. Invalid selects no category: the shop
    /// opens with an empty item list until a category is tapped.
    /// </summary>
    public static class EquipmentType
    {
        public const int Invalid = -1;
    }
}
