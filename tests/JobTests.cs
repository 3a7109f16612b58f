using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

public class JobTests
{
    [Fact]
    public void Bot()
    {
        Player.StartPlayed();
        Player.PlayTo(60);
        System.Console.WriteLine(Program.Screen());
    }
}
