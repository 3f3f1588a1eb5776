/*
 * These tests exercise IBridge.WP8Utility against the phone framework types the test project
 * provides: system figures, idle detection, the message box, quitting, and the on-screen keyboard.
 * The keyboard puts a TextBox or PasswordBox into the DrawingSurfaceBackgroundGrid that the
 * constructor sets as bridge.Control. Utility changes posted to the grid's dispatcher are followed
 * by PluginsHost.Drain before they are checked. Keyboard state (Text, IsActive, IsDone,
 * WasCanceled) follows edits to the box and is closed by Enter, by losing focus or by Hide, each
 * of which also removes the box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BridgeInterface;
using Microsoft.Phone.Shell;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The phone services the player reaches through IBridge.WP8Utility, run on the
    /// phone stand-in's UI dispatcher.
    /// </summary>
    public class PhoneTests
    {
        readonly IBridge bridge = WinRTBridge.WinRTBridge.GetInstance();
        /// <summary>
        /// xUnit builds a new class instance per test, so each test gets an empty grid and Single()
        /// finds only the keyboard's box.
        /// </summary>
        readonly DrawingSurfaceBackgroundGrid grid = new DrawingSurfaceBackgroundGrid();

        public PhoneTests()
        {
            bridge.Control = grid;
        }

        [Fact]
        public void Utility_reports_this_machine_and_drives_the_phone_services()
        {
            var phone = bridge.WP8Utility;
            var version = Environment.OSVersion.Version;
            // The numeric version is Major * 100 + Minor, so 10.0 gives 1000 and 6.2 gives 602.
            Assert.Equal(version.Major * 100 + version.Minor, phone.GetOperatingSystemNumeric());
            Assert.EndsWith("(" + version + ")", phone.GetOperatingSystem());
            // Current usage must be at least 1 and no more than the reported total memory.
            Assert.InRange(phone.GetApplicationCurrentMemoryUsage(), 1, phone.GetDeviceTotalMemory());
            Assert.Equal(0f, phone.GetDPI());

            // The setter posts to the dispatcher; after Drain the service mode is Disabled and the
            // getter reads false.
            phone.EnableUserIdleDetection = false;
            PluginsHost.Drain();
            Assert.Equal(IdleDetectionMode.Disabled, PhoneApplicationService.Current.UserIdleDetectionMode);
            Assert.False(phone.EnableUserIdleDetection);
            phone.EnableUserIdleDetection = true;
            PluginsHost.Drain();
            Assert.True(phone.EnableUserIdleDetection);

            var shown = new List<string>();
            Action<string, string> onShown = (text, caption) => shown.Add(caption + ": " + text);
            // Shown is a static event, so the handler is detached once the box has been drained,
            // to keep it from seeing other tests' boxes.
            MessageBox.Shown += onShown;
            phone.DisplayMessageBox("Saved", "Game");
            PluginsHost.Drain();
            MessageBox.Shown -= onShown;
            // The handler formats caption then text, so DisplayMessageBox("Saved", "Game") yields
            // exactly one "Game: Saved".
            Assert.Equal(new[] { "Game: Saved" }, shown);

            int exits = 0;
            EventHandler onExit = (sender, e) => exits++;
            System.Windows.Application.Current.Exit += onExit;
            // No Drain comes between Quit and the check, so the Exit event must have fired before
            // Quit returned.
            phone.Quit();
            System.Windows.Application.Current.Exit -= onExit;
            Assert.Equal(1, exits);
        }

        [Fact]
        public void Keyboard_shows_a_text_box_follows_typing_and_finishes_on_enter()
        {
            var keyboard = bridge.WP8Utility.CreateKeyboard();
            // Arguments are initial text, keyboard type and three flags; with the last flag false
            // the box is a TextBox.
            keyboard.Show("Cpt", WP8KeyboardType.EmailAddress, false, false, false);
            PluginsHost.Drain();
            var box = (TextBox)grid.Children.Single();
            Assert.True(keyboard.IsActive);
            Assert.Equal("Cpt", box.Text);
            // The caret is placed after the initial text, whose length 3 gives SelectionStart 3.
            Assert.Equal(3, box.SelectionStart);
            // WP8KeyboardType.EmailAddress maps to the EmailNameOrAddress input scope.
            Assert.Equal(InputScopeNameValue.EmailNameOrAddress, box.InputScope.Names[0].NameValue);

            // Typing is simulated on the UI dispatcher, and keyboard.Text picks up the box's new
            // text; setting keyboard.Text updates it the other way.
            grid.Dispatcher.BeginInvoke(() => box.Text = "Captain");
            PluginsHost.Drain();
            Assert.Equal("Captain", keyboard.Text);
            keyboard.Text = "Major";
            PluginsHost.Drain();
            Assert.Equal("Major", keyboard.Text);

            // Enter completes the keyboard without cancelling it and removes the box from the
            // grid.
            grid.Dispatcher.BeginInvoke(() => box.RaiseKeyUp(Key.Enter));
            PluginsHost.Drain();
            Assert.False(keyboard.IsActive);
            Assert.True(keyboard.IsDone);
            Assert.False(keyboard.WasCanceled);
            Assert.Empty(grid.Children);
        }

        [Fact]
        public void Keyboard_password_box_starts_empty_and_losing_focus_cancels_it()
        {
            var keyboard = bridge.WP8Utility.CreateKeyboard();
            // With the last flag true the box is a PasswordBox, and the initial text is not
            // carried into it, so Text starts as "".
            keyboard.Show("secret", WP8KeyboardType.Default, false, false, true);
            PluginsHost.Drain();
            var box = (PasswordBox)grid.Children.Single();
            Assert.Equal("", keyboard.Text);
            grid.Dispatcher.BeginInvoke(() => box.Password = "1234");
            PluginsHost.Drain();
            Assert.Equal("1234", keyboard.Text);

            // Focusing another control takes focus from the password box, which ends the keyboard
            // as cancelled.
            grid.Dispatcher.BeginInvoke(() => new TextBox().Focus());
            PluginsHost.Drain();
            Assert.False(keyboard.IsActive);
            Assert.True(keyboard.IsDone && keyboard.WasCanceled);
            Assert.Empty(grid.Children);

            // Hide removes a shown box as well, leaving the grid empty.
            keyboard.Show("", WP8KeyboardType.Default, false, true, false);
            PluginsHost.Drain();
            keyboard.Hide();
            PluginsHost.Drain();
            Assert.Empty(grid.Children);
        }

        [Fact]
        public void Keyboard_needs_the_player_control()
        {
            // With no control set, CreateKeyboard throws ArgumentNullException at once, before any
            // Show.
            bridge.Control = null;
            Assert.Throws<ArgumentNullException>(() => bridge.WP8Utility.CreateKeyboard());
        }
    }
}
