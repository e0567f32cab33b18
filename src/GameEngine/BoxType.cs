/*
 * Cell contents for the board: empty, numbers one to seven, blocks, bombs and broken blocks.
 */
namespace GameEngine
{
    public enum BoxType
    {
        Empty = 0,
        Num1 = 1,
        Num2 = 2,
        Num3 = 3,
        Num4 = 4,
        Num5 = 5,
        Num6 = 6,
        Num7 = 7,
        Block = 8,
        Bomb = 9,
        BlockBroke = 10,
    }
}
