/*
 * Exercises district control and car collisions by building the scene, driving the engine clock
 * with Engine.Run and reading back PlayerPrefs, component fields and active flags. District tests
 * save and change which team holds a district, mark a district as a mission target, alarm it and
 * revive it. Every district assertion goes through the Members helper, which collects a district's
 * direct children that carry AiCombat. The collision test feeds the player car synthetic
 * OnCollisionEnter messages through Hit at chosen speeds.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DistrictAndTrafficTests
{
    /// <summary>
    /// Looks only one level deep, since iterating a Transform yields its direct children;
    /// grandchildren with AiCombat are not collected.
    /// </summary>
    static List<AiCombat> Members(GameObject Hood)
    {
        List<AiCombat> Found = new List<AiCombat>();
        foreach (Transform Child in Hood.transform)
        {
            if (Child.GetComponent<AiCombat>() != null)
            {
                Found.Add(Child.GetComponent<AiCombat>());
            }
        }
        return Found;
    }

    [Fact]
    public void DistrictTakesItsNumberOrSaveAfterOneSecondAndMapsItToATeam()
    {
        // Clears every saved key so only the district save set next can influence the scene.
        PlayerPrefs.DeleteAll();
        // Save keys count districts from 1: HoodAreas[0] reads HoodSave_Hood_1, while
        // ChangeHoodControl on HoodAreas[1] writes HoodSave_Hood_2.
        PlayerPrefs.SetInt("HoodSave_Hood_1", 2);
        MainManager Main = Scene.Build();
        HoodControl First = Main.HoodAreas[0].GetComponent<HoodControl>();
        HoodControl Middle = Main.HoodAreas[1].GetComponent<HoodControl>();
        // At 0.9 s nothing is saved yet, and by 1.1 s the save exists, so the district writes its
        // number somewhere between those times.
        Engine.Run(0.9f);
        Assert.False(PlayerPrefs.HasKey("HoodSave_Hood_2"));
        Engine.Run(0.2f);
        Assert.Equal(2, PlayerPrefs.GetInt("HoodSave_Hood_2"));
        // The saved number 2 becomes the district number and also team 2, with a material named
        // after that team.
        Assert.Equal(2, First.HoodDistrictNumber);
        Assert.Equal(2, First.HoodTeam);
        Assert.Equal("HoodTeam_2", First.AlphaPlane.material.name);
        // Each district is expected to own its own material instance, so recolouring one district
        // cannot recolour another.
        Assert.NotSame(First.AlphaPlane.material, Middle.AlphaPlane.material);
        Assert.False(Main.HoodAreas[2].activeSelf);

        // Number 0 maps to team 1; the change is expected to reach every member's area, team and
        // visible skin at once.
        Middle.ChangeHoodControl(0);
        Assert.Equal(0, PlayerPrefs.GetInt("HoodSave_Hood_2"));
        Assert.Equal(1, Middle.HoodTeam);
        Assert.Equal("HoodTeam_1", Middle.AlphaPlane.material.name);
        foreach (AiCombat Member in Members(Main.HoodAreas[1]))
        {
            Assert.Equal(0, Member.HoodArea);
            Assert.Equal(1, Member.HoodTeam);
            Assert.True(Member.Skins[0].activeSelf);
            Assert.False(Member.Skins[1].activeSelf);
        }
    }

    [Fact]
    public void MissionTargetGetsIconsAndStandsDownWhenRemoved()
    {
        MainManager Main = MainManagerTests.Started();
        HoodControl Middle = Main.HoodAreas[1].GetComponent<HoodControl>();
        // The district is alarmed before it becomes a target, so RemoveHoodAsTarget is later
        // checked to also undo the alarm.
        Middle.SetHoodAlarmed();
        Middle.SetHoodAsTarget();
        List<string> Icons = new List<string>();
        foreach (AiCombat Member in Members(Main.HoodAreas[1]))
        {
            Assert.True(Member.IsTarget);
            Assert.True(Member.GetComponent<bl_MiniMapItem>().enabled);
            // Icon names are kept so their removal can be checked once the members have stopped
            // being targets.
            Icons.Add(Member.GetComponent<bl_MiniMapItem>().Icon.name);
            Assert.NotNull(GameObject.Find(Icons[Icons.Count - 1]));
        }

        Middle.RemoveHoodAsTarget();
        foreach (AiCombat Member in Members(Main.HoodAreas[1]))
        {
            Assert.False(Member.IsTarget);
            Assert.False(Member.GetComponent<bl_MiniMapItem>().enabled);
            // A member that stands down targets its own transform, stops aiming and stands still.
            Assert.Same(Member.transform, Member.GetComponent<PlayerAtts>().target);
            Assert.False(Member.Alarmed);
            Assert.False(Member.GetComponent<SetupAndUserInput>().AiAim);
            Assert.Equal(0, Member.GetComponent<SetupAndUserInput>().VerticalMovement);
        }
        // GameObject.Find returning null shows that every minimap icon was destroyed rather than
        // just hidden.
        Assert.All(Icons, Icon => Assert.Null(GameObject.Find(Icon)));
    }

    [Fact]
    public void AlarmSetsMembersOnThePlayerAndReviveBringsBackTheFallen()
    {
        MainManager Main = MainManagerTests.Started();
        HoodControl Middle = Main.HoodAreas[1].GetComponent<HoodControl>();
        Middle.SetHoodAlarmed();
        List<AiCombat> Gang = Members(Main.HoodAreas[1]);
        foreach (AiCombat Member in Gang)
        {
            Assert.True(Member.Alarmed);
            Assert.Same(Main.CurrentPlayerGameObject.transform, Member.GetComponent<PlayerAtts>().target);
            Assert.True(Member.GetComponent<SetupAndUserInput>().AiAim);
            Assert.Equal(1, Member.GetComponent<SetupAndUserInput>().VerticalMovement);
        }

        // The fallen member is moved and deactivated, so revival is checked to restore its
        // starting position rather than reuse where it fell.
        Vector3 Stood = Gang[0].transform.position;
        Gang[0].transform.position = new Vector3(50, 0, 50);
        Gang[0].gameObject.SetActive(false);
        Middle.ReviveHood();
        Assert.True(Gang[0].gameObject.activeSelf);
        Assert.Equal(0, Vector3.Distance(Stood, Gang[0].transform.position));
        Assert.False(Gang[0].Alarmed);
        // Members that were still active keep their alarm, and only the revived one comes back
        // calm.
        Assert.True(Gang[1].Alarmed);
    }

    [Fact]
    public void PlayerCarHitsMakeImpactsAndKnockDownOrStopPedestrians()
    {
        MainManager Main = MainManagerTests.Started();
        GameObject Car = Main.PlayerCars[0];
        RCCCarControllerV2 Controller = Car.GetComponent<RCCCarControllerV2>();
        GameObject Impact = Main.ImpactArray_9[0];
        // At speed 2 no impact plays, while at 2.5 one does, so the impact threshold lies between
        // those speeds.
        Controller.speed = 2;
        Hit(Car, Main.TrafficCars[0]);
        Assert.False(Impact.GetComponent<ParticleSystem>().isPlaying);
        Controller.speed = 2.5f;
        Hit(Car, Main.TrafficCars[0]);
        Assert.True(Impact.GetComponent<ParticleSystem>().isPlaying);
        // The impact effect is placed at the contact point that Hit supplies, (7, 1, 7).
        Assert.Equal(0, Vector3.Distance(new Vector3(7, 1, 7), Impact.transform.position));

        GameObject Walker = Main.TrafficPedestrians[0];
        AiManager Ai = Walker.GetComponent<AiManager>();
        Controller.speed = 1;
        Hit(Car, Walker);
        Assert.True(Main.SM.BodyHit.isPlaying);
        Assert.True(Ai.CrashedOrStopped);
        // The sound flag is reset by hand so the second hit can be shown to play it again.
        Main.SM.BodyHit.isPlaying = false;
        Controller.speed = 5;
        // While CrashedOrStopped is already set, even a speed-5 hit only plays the sound and
        // leaves the pedestrian up.
        Hit(Car, Walker);
        Assert.True(Main.SM.BodyHit.isPlaying);
        Assert.True(Walker.activeSelf);

        Ai.CrashedOrStopped = false;
        // After the flag is cleared, a speed-5 hit replaces the pedestrian with the first pooled
        // ragdoll at the pedestrian's own position (3, 0, 4), not at the contact point.
        Walker.transform.position = new Vector3(3, 0, 4);
        Hit(Car, Walker);
        Assert.False(Walker.activeSelf);
        Assert.True(Main.RagdollArray[0].activeSelf);
        Assert.Equal(0, Vector3.Distance(new Vector3(3, 0, 4), Main.RagdollArray[0].transform.position));
    }

    static void Hit(GameObject Car, GameObject Other)
    {
        // SendMessage calls OnCollisionEnter on every component of the car, so the car's collision
        // handling runs without the physics engine.
        Car.SendMessage("OnCollisionEnter", new Collision { gameObject = Other, contacts = new[] { new ContactPoint { point = new Vector3(7, 1, 7) } } });
    }
}
