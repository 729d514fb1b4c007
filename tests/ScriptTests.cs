/*
 * Tests three standalone scripts, each on a fresh scene from Engine.NewScene: a delayed mover that
 * sinks an object along its own axis, a component that zeroes chosen local axes when enabled, and
 * the city generator in edit and play mode.
 */
using UnityEngine;
using Xunit;

public class ScriptTests
{
    [Fact]
    public void MoveAfterSecondsSinksAlongItsOwnYOnceAndWaitsAgainWhenEnabled()
    {
        Engine.NewScene();
        GameObject Effect = new GameObject("Effect");
        // Facing (0, 1, 1) tilts the object's local up to (0, 0.707, −0.707), so 500 units down
        // along it gives the expected Sunk offset.
        Effect.transform.LookAt(new Vector3(0, 1, 1));
        MoveAfterSeconds Hide = Effect.AddComponent<MoveAfterSeconds>();
        Hide.Seconds = 1;
        Vector3 Sunk = new Vector3(0, -353.553f, 353.553f);
        Engine.Run(0.9f);
        Assert.Equal(0, Vector3.Distance(Vector3.zero, Effect.transform.position));
        Engine.Run(0.2f);
        Assert.Equal(0, Vector3.Distance(Sunk, Effect.transform.position), 2);
        // After moving once, the mover disables itself; enabling it again restarts the one-second
        // wait before a second 500-unit move.
        Assert.False(Hide.enabled);

        Hide.enabled = true;
        Engine.Run(0.9f);
        Assert.Equal(0, Vector3.Distance(Sunk, Effect.transform.position), 2);
        Engine.Run(0.2f);
        Assert.Equal(0, Vector3.Distance(Sunk + Sunk, Effect.transform.position), 2);
    }

    [Fact]
    public void OnEnableSet0ZeroesOnlyTheFlaggedLocalAxes()
    {
        Engine.NewScene();
        GameObject Parent = new GameObject("Parent");
        // The parent's offset shows that zeroing acts on local, not world, position.
        Parent.transform.position = new Vector3(10, 10, 10);
        GameObject Child = new GameObject("Child");
        Child.transform.parent = Parent.transform;
        Child.transform.localPosition = new Vector3(1, 2, 3);
        OnEnableSet0 Zeroing = Child.AddComponent<OnEnableSet0>();
        Zeroing.Set_X_0 = true;
        Zeroing.Set_Z_0 = true;
        // Disabling alone changes nothing, and only re-enabling zeroes X and Z while Y keeps 2.
        Child.SetActive(false);
        Assert.Equal(0, Vector3.Distance(new Vector3(1, 2, 3), Child.transform.localPosition));
        Child.SetActive(true);
        Assert.Equal(0, Vector3.Distance(new Vector3(0, 2, 0), Child.transform.localPosition));
    }

    [Fact]
    public void CityGeneratorReplacesPlaceholdersInEditModeAndRemovesItselfInPlayMode()
    {
        Engine.NewScene();
        Application.isPlaying = false;
        GameObject Prefabs = new GameObject("Prefabs");
        Prefabs.SetActive(false);
        GameObject[] Buildings = { new GameObject("House"), new GameObject("Tower") };
        foreach (GameObject Building in Buildings)
        {
            Building.transform.parent = Prefabs.transform;
        }
        MeshRenderer[] Placeholders = new MeshRenderer[3];
        for (int Place = 0; Place < 3; Place++)
        {
            GameObject Placeholder = new GameObject("Placeholder") { tag = "GeneratorBuildingTag" };
            Placeholder.transform.position = new Vector3(10 * Place, 0, 5);
            // Each placeholder looks along (Place, 0, 1), giving each a different heading so the
            // copied rotation is really checked.
            Placeholder.transform.LookAt(new Vector3(10 * Place + Place, 0, 6));
            Placeholders[Place] = Placeholder.AddComponent<MeshRenderer>();
        }
        GarreroCityGenerator Generator = new GameObject("Generator").AddComponent<GarreroCityGenerator>();
        Generator.BuildingList = Buildings;
        Generator.GenerateCityNow = true;
        Engine.Step(Engine.FixedDeltaTime);

        GameObject City = GameObject.Find("GeneratedCity");
        int Built = 0;
        foreach (Transform Building in City.transform)
        {
            // Generated buildings are expected in the same order as the placeholders were created.
            Transform Placeholder = Placeholders[Built].transform;
            Assert.Contains(Building.name, new[] { "House(Clone)", "Tower(Clone)" });
            Assert.Equal(0, Vector3.Distance(Placeholder.position, Building.position));
            Assert.Equal(0, Vector3.Distance(Placeholder.rotation * new Vector3(0, 0, 1), Building.rotation * new Vector3(0, 0, 1)), 5);
            Assert.False(Placeholders[Built].enabled);
            Built++;
        }
        Assert.Equal(3, Built);
        // A second generation still leaves exactly one GeneratedCity, shown by renaming it and
        // finding no other.
        Generator.GenerateCityNow = true;
        Engine.Step(Engine.FixedDeltaTime);
        GameObject.Find("GeneratedCity").name = "Renamed";
        Assert.Null(GameObject.Find("GeneratedCity"));
        Assert.NotNull(GameObject.Find("Generator"));

        Application.isPlaying = true;
        new GameObject("Generator in play").AddComponent<GarreroCityGenerator>();
        Engine.Step(Engine.FixedDeltaTime);
        // In play mode, a generator removes its own object within one step.
        Assert.Null(GameObject.Find("Generator in play"));
    }
}
