/*
 * Plays LinkBoard on small patterns drawn as text rows, which Barrier turns into BarrierData. The
 * tests check that laying puts an id from the item list on each pattern cell. They also check that
 * following recommand's suggested pairs with link empties the board, and that isCanLink accepts or
 * rejects routes between matching tiles. Board cells are addressed as board[x, y], where x is the
 * character within a row and y is the row.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class LinkBoardTests
    {
        // '#' marks a pattern cell. The outer ring stays empty, because the engine reads the four
        // neighbours of every item cell without a bounds check.
        private static BarrierData Barrier(string[] rows, int maxDegree)
        {
            // horizontalMax is the row length and verticalMax the row count; item ids 1 to 10 are
            // on offer.
            var barrier = new BarrierData
            {
                horizontalMax = rows[0].Length,
                verticalMax = rows.Length,
                maxDegree = maxDegree,
                items = Enumerable.Range(1, 10).ToArray(),
                boardColumn = new BoardColumnData[rows[0].Length],
                areaData = new PatchAreaData[3]
            };
            for (int x = 0; x < barrier.horizontalMax; x++)
            {
                barrier.boardColumn[x] = new BoardColumnData
                {
                    patches = rows.Select(row => new BoardPatchData { inPattern = row[x] == '#' }).ToArray()
                };
            }
            // Each of the three levels gets degrees 1 to maxDegree with min and max count 8;
            // maxDegree 3 gives three entries per level.
            for (int level = 1; level <= 3; level++)
            {
                barrier.areaData[level - 1] = new PatchAreaData
                {
                    level = level,
                    degreeDatas = Enumerable.Range(1, maxDegree)
                        .Select(degree => new LinkDegreeData { degree = degree, minCount = 8, maxCount = 8 })
                        .ToArray()
                };
            }
            return barrier;
        }

        [Fact]
        public void RecommendedLinksEmptyTheLaidBoard()
        {
            string[] pattern =
            {
                ".......",
                ".#####.",
                ".##.##.",
                ".#####.",
                "......."
            };
            // Laying is random, so several boards are played.
            for (int round = 0; round < 20; round++)
            {
                var linkBoard = new LinkBoard();
                linkBoard.initBoard(Barrier(pattern, 3));
                var tiles = linkBoard.board.Cast<LinkPatch>().Where(patch => patch.hasItem).ToList();
                // The pattern has 5 + 4 + 5 = 14 '#' cells, so seven recommended links must clear
                // it.
                Assert.Equal(14, tiles.Count);
                Assert.All(tiles, patch => Assert.InRange(patch.itemId, 1, 10));

                for (int pair = 0; pair < tiles.Count / 2; pair++)
                {
                    Assert.True(linkBoard.recommand());
                    Link link = linkBoard.recommandLink;
                    Assert.True(linkBoard.link(link.points[0], link.points[1]).legal);
                    linkBoard.recommandLink = null;
                }

                Assert.DoesNotContain(linkBoard.board.Cast<LinkPatch>(), patch => patch.hasItem);
                // Once no tiles are left, recommand must report that it found no pair.
                Assert.False(linkBoard.recommand());
            }
        }

        [Fact]
        public void ABoardIsLaidWhenTheNeighboursHoldEveryItemId()
        {
            string[] pattern = { "......", ".####.", ".####.", "......" };
            BarrierData barrier = Barrier(pattern, 3);
            // With a single item id on offer, laying can only use id 1, and the board must still
            // be laid.
            barrier.items = new[] { 1 };
            var linkBoard = new LinkBoard();
            linkBoard.initBoard(barrier);
            Assert.All(linkBoard.board.Cast<LinkPatch>().Where(patch => patch.hasItem), patch => Assert.Equal(1, patch.itemId));
        }

        [Theory]
        [InlineData(2, 2, 4, 2, true)]   // Straight, over the empty cell between them.
        [InlineData(2, 2, 5, 3, true)]   // One corner, at 2,3; the other corner, 5,2, is a tile.
        [InlineData(2, 2, 4, 4, true)]   // Two corners, along the empty row 3; 2,4 and 4,2 are tiles.
        [InlineData(1, 1, 2, 2, false)]  // Every route crosses another tile.
        public void IsCanLinkFindsRoutesOfUpToTwoCorners(int x1, int y1, int x2, int y2, bool expected)
        {
            // In board[x, y] terms the empty cells are 3,2 and 2,3 to 4,3, which are the gaps the
            // routes in the cases above pass through; maxDegree 1 keeps the degree table small.
            string[] pattern =
            {
                ".......",
                ".#####.",
                ".##.##.",
                ".#...#.",
                ".#####.",
                "......."
            };
            var linkBoard = new LinkBoard();
            linkBoard.initBoard(Barrier(pattern, 1));
            // Copying the first tile's id onto the second makes the pair match, so only the route
            // decides the result.
            linkBoard.board[x2, y2].itemId = linkBoard.board[x1, y1].itemId;

            var point1 = new LinkPoint { x = x1, y = y1 };
            var point2 = new LinkPoint { x = x2, y = y2 };
            Assert.Equal(expected, linkBoard.isCanLink(point1, point2));
        }
    }
}
