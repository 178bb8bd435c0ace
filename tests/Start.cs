/*
 * Builds the application once per test run and a fresh document and view for each test object,
 * matching the path Main takes after the licence check. The view is the handle the tests keep, and
 * the document is always reached through it. Because the app is static and the simulated Win32
 * state is global, parallel test runs are turned off for the assembly.
 */
using System;
using System.IO;
using Xunit;
using static Module1;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Creates the application, document and view the way Main does behind the licence check.</summary>
public unsafe class Start
{
    /// <summary>
    /// Static, so one app is shared by every test class for the whole run.
    /// </summary>
    protected static CMild_WinApp* App = AppCreate();
    /// <summary>
    /// xUnit makes a new test object for each test, so each test opens its own document and view.
    /// </summary>
    protected readonly CMild_WinView* View = AppOpenDocument(App);
    /// <summary>
    /// Read through the view on each access, so it always follows the view's current document.
    /// </summary>
    protected CMild_WinDoc* Doc => ViewGetDocument(View);
}

public unsafe class StartTests : Start
{
    [Fact]
    public void MainShowsTheRefusalAndEndsWithOne()
    {
        var error = new StringWriter();
        TextWriter old = Console.Error;
        // Standard error is captured to read Main's refusal, and restored in finally so that later
        // tests write to the real stream.
        Console.SetError(error);
        try
        {
            // Main ends with 1 when the protection key is missing.
            Assert.Equal(1, Main());
        }
        finally
        {
            Console.SetError(old);
        }
        Assert.Contains("protection key was not found", error.ToString());
    }

    [Fact]
    public void TheViewIsJoinedToItsDocumentAndScreen()
    {
        Assert.True(Doc != null);
        Assert.NotEqual((int)Doc, (int)View);
        // The screen object sits 184 bytes into the view, and its scale starts at 1.
        Assert.Equal(1d, CGamen_GetScale((CGamen*)((byte*)View + 184)));
        Assert.Equal(0, AppExitInstance(App));
    }
}
