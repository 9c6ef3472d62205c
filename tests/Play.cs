using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game as a player does, through the example's commands.
static class Play
{
    // Runs the commands and returns what they printed, which must hold no error.
    public static string Run(params string[] commands)
    {
        var printed = new StringWriter();
        Console.SetOut(printed);
        foreach (string command in commands)
            Host.Command(command);
        Assert.DoesNotContain("Exception:", printed.ToString());
        Assert.DoesNotContain("Error:", printed.ToString());
        return printed.ToString();
    }

    // A first start of the game with nothing saved, in the main menu.
    public static void Menu(int frames = 30)
    {
        PlayerPrefs.DeleteAll();
        Engine.quitted = false;
        Input.held.Clear();
        AdsManager.Instance.fullScreenAd = null;
        Host.Start();
        Run("frames " + frames);
    }

    // From the menu into a scene with a car, as the stage and select buttons do.
    public static void Level(string scene, int car = 0, params string[] before)
    {
        Menu();
        Run(before);
        Run("click MenuHandlerMainMenu.SelectScene " + scene, "click MenuHandlerMainMenu.SelectCar " + car, "click MenuHandlerMainMenu.StartScene", "frames 90");
        Assert.Equal(scene, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    public static GameObject Obj(string name) => Engine.Objects.Last(g => g.name == name);
    public static T Get<T>(string name) => Obj(name).GetComponent<T>();
    public static GameObject Car => GameObject.FindWithTag("Player");
    public static PlayerHandler Player => Car.GetComponent<PlayerHandler>();
}
