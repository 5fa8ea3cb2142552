using UnityEngine;
using Xunit;

// The engine's world and the game's singletons are static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SharedVariableTests
{
    [Fact]
    public void SetValueIsReadBack()
    {
        var shared = ScriptableObject.CreateInstance<SharedString>();
        shared.SetValue("slime");
        Assert.Equal("slime", shared.GetValue());
        shared.SetValue(null);
        Assert.Null(shared.GetValue());
    }
}
