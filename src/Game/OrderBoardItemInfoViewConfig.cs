namespace Belsavel.Game
{
    /// <summary>
    /// Carries the controller into the order board's item info view through IConfigurable.
    /// </summary>
    public class OrderBoardItemInfoViewConfig
    {
        public OrderBoardItemInfoViewController controller;
    }
}
