/*
 * Checks the bot's map loading and steering helpers against one fixed race message. Each test
 * starts from a Processor loaded with Race, may move or turn car 1, then compares the answer with
 * tile numbers worked out from that track.
 */
using System;
using System.Linq;
using Tasks.Models;
using Xunit;

namespace Tasks.Tests
{
    public class DrivingTests
    {
        /// <summary>
        /// A first line as the race server sends it: a closed track of 4 x 3 tiles, 100 x 80 pixels each,
        /// with its checkpoints at the corners, and our car (Id 1) heading down in the middle of tile (1,0).
        /// </summary>
        public const string Race = """
            {"Id":1,"Map":{"Tile_Width":100,"Tile_Height":80,
            "Tiles":[["/","-","-","\\"],["|"," "," ","|"],["\\","-","-","/"]],
            "Path":[{"Tile_X":0,"Tile_Y":0},{"Tile_X":3,"Tile_Y":0},{"Tile_X":3,"Tile_Y":2},{"Tile_X":0,"Tile_Y":2}]},
            "Cars":[{"Pos":{"X":50,"Y":120},"Velocity":{"X":0,"Y":0},"Direction":{"X":0,"Y":-1}},
            {"Pos":{"X":150,"Y":40},"Velocity":{"X":0,"Y":0},"Direction":{"X":0,"Y":1}}]}
            """;

        private readonly Processor brain = new Processor();

        /// <summary>
        /// xUnit builds a new instance for each test, so changes one test makes to State never
        /// reach another test.
        /// </summary>
        public DrivingTests()
        {
            brain.LoadMap(Race);
        }

        [Fact]
        public void LoadMapGivesOurIdAndARoadFromCheckpointToCheckpointRoundTheTrack()
        {
            Assert.Equal(1, brain.State.Id);
            // Road runs from the last checkpoint (0,2) up to the first, then between each pair of
            // checkpoints in turn, keeping both ends, so each corner tile appears twice and there
            // are 14 entries.
            string[] road = { "0,2", "0,1", "0,0", "0,0", "1,0", "2,0", "3,0", "3,0", "3,1", "3,2", "3,2", "2,2", "1,2", "0,2" };
            Assert.Equal(road, brain.State.Map.Road.Select(p => p.Tile_X + "," + p.Tile_Y));
        }

        [Theory]
        [InlineData(1, 50, 1)]
        [InlineData(1, 250, -1)]
        [InlineData(-1, 50, -1)]
        public void AngleToTargetIsPositiveForATargetOnTheCarsRight(float directionY, float targetX, int sign)
        {
            // Car 1 sits at (150,40), with y growing downwards; facing down (Y = 1), its right
            // side is toward smaller X, so target (50,40) gives a positive angle and (250,40) a
            // negative one.
            brain.State.Cars[1].Direction.Y = directionY;
            Assert.Equal(sign, Math.Sign(brain.AngleToTarget(1, new Coordinate { X = targetX, Y = 40 })));
        }

        [Fact]
        public void IsRoadIsFalseForGrassAndOffTheGrid()
        {
            Map map = brain.State.Map;
            Assert.True(map.isRoad(new Path { Tile_X = 3, Tile_Y = 1 }));
            Assert.False(map.isRoad(new Path { Tile_X = 1, Tile_Y = 1 }));
            Assert.False(map.isRoad(new Path { Tile_X = 4, Tile_Y = 0 }));
            Assert.False(map.isRoad(new Path { Tile_X = 0, Tile_Y = -1 }));
        }

        [Fact]
        public void GetMyCurrentTileIsTheRoadTileWhoseCornerIsNearestToTheCar()
        {
            brain.State.Cars[1].Pos = new Coordinate { X = 210, Y = 8 };
            // The car at (210,8) lies in tile (2,0), index 5 of Road, whose top-left corner
            // (200,0) is about 12.8 pixels away.
            Assert.Equal(5, Program.GetMyCurrentTile(1, brain, brain.State.Map));
        }

        [Fact]
        public void IsTurnForCornerTilesOfTheRoadOnly()
        {
            Map map = brain.State.Map;
            Assert.True(Program.IsTurn(map, 0));
            Assert.False(Program.IsTurn(map, 4));
            Assert.False(Program.IsTurn(map, map.Road.Count));
        }
    }
}
