/*
 * Checks the pad path under the game: GamePad reads and writes through the static Imports bridge,
 * and InControl's InputManager attaches Xbox One pads according to Engine's platform. The Xbox One
 * test undoes the plug and resets InputManager and the scene in finally, so its pad does not carry
 * into later tests.
 */
using InControl;
using UnityEngine;
using Xunit;
using XInputDotNetPure;

// The engine, InControl and the game's managers are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PadTests
{
    [Fact]
    public void XInputGetStateReadsAPluggedPadAndTellsAnEmptySlot()
    {
        GamePadState.RawState raw = new GamePadState.RawState();
        raw.dwPacketNumber = 7;
        // These values are checked only to come back unchanged through GamePad.GetState.
        raw.Gamepad.wButtons = 0x1000;
        raw.Gamepad.sThumbLX = -1200;
        Imports.PlugIn(1, raw);
        // Imports keeps its slots across tests, so slot 2 is unplugged here to make
        // PlayerIndex.Three read as disconnected.
        Imports.Unplug(2);

        // PlayerIndex.Two reads slot 1, one below the player number.
        GamePadState state = GamePad.GetState(PlayerIndex.Two);
        Assert.True(state.IsConnected);
        Assert.Equal(7u, state.State.dwPacketNumber);
        Assert.Equal(0x1000, state.State.Gamepad.wButtons);
        Assert.Equal(-1200, state.State.Gamepad.sThumbLX);
        Assert.False(GamePad.GetState(PlayerIndex.Three).IsConnected);
    }

    [Fact]
    public void XInputSetVibrationReachesThePadsMotors()
    {
        GamePad.SetVibration(PlayerIndex.Four, 0.25f, 0.75f);

        // PlayerIndex.Four's motors are in slot 3.
        Assert.Equal(0.25f, Imports.LeftMotor(3));
        Assert.Equal(0.75f, Imports.RightMotor(3));
    }

    [Fact]
    public void XboxOnePadsAreAttachedAndDetachedOnlyOnXboxOne()
    {
        Engine.NewScene();
        InputManager.Reset();
        XboxOneInputDevice.Plug(2, true);
        try
        {
            InputManager.Enabled = true;
            InputManager.Update();
            // On the host platform the plugged Xbox One pad is left unattached.
            Assert.Same(InputDevice.Null, InputManager.ActiveDevice);

            InputManager.Reset();
            Engine.SetPlatform(RuntimePlatform.XboxOne);
            InputManager.Enabled = true;
            XboxOneInputDevice pad = Assert.IsType<XboxOneInputDevice>(InputManager.ActiveDevice);
            Assert.Equal(2u, pad.JoystickNumber);

            // Unplugging and one Update detach it again.
            XboxOneInputDevice.Plug(2, false);
            InputManager.Update();
            Assert.Same(InputDevice.Null, InputManager.ActiveDevice);
        }
        finally
        {
            XboxOneInputDevice.Plug(2, false);
            InputManager.Reset();
            Engine.NewScene();
        }
    }
}
