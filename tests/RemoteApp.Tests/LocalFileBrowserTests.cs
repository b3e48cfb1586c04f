/*
 * Runs LocalFileBrowser against a real temporary folder: listing order and sizes, creating,
 * renaming and deleting entries, moving into a folder and back, and a failed load.
 */
using RemoteApp.Core;

namespace RemoteApp.Tests;

public class LocalFileBrowserTests
{
    [Fact]
    public void BrowsesCreatesRenamesAndDeletesInATempFolder()
    {
        var root = TestHome.NewFolder();
        Directory.CreateDirectory(Path.Combine(root, "zeta"));
        File.WriteAllText(Path.Combine(root, "Beta.txt"), "12345");
        File.WriteAllText(Path.Combine(root, "alfa.txt"), "1");

        var browser = new LocalFileBrowser();
        browser.Load(root);
        // Folders come first, then files ordered by name ignoring case, so "alfa.txt" sorts before
        // "Beta.txt".
        Assert.Equal(["zeta", "alfa.txt", "Beta.txt"], browser.Items.Select(i => i.Name));
        Assert.Equal(5ul, browser.Items[2].Size);
        Assert.Equal(root, browser.Path);
        Assert.True(browser.CanGoUp);

        var keep = browser.Items[1];
        browser.MakeDir("nueva");
        Assert.Contains(browser.Items, i => i.Name == "nueva" && i.IsDir);
        // After MakeDir reloads, the unchanged entry is still the same row object.
        Assert.Same(keep, browser.Items.Single(i => i.Name == "alfa.txt"));

        browser.Rename(Path.Combine(root, "Beta.txt"), "gamma.txt");
        Assert.True(File.Exists(Path.Combine(root, "gamma.txt")));
        Assert.DoesNotContain(browser.Items, i => i.Name == "Beta.txt");

        // Delete takes several paths at once, and a folder among them is removed too.
        browser.Delete([Path.Combine(root, "zeta"), Path.Combine(root, "gamma.txt")]);
        Assert.Equal(["nueva", "alfa.txt"], browser.Items.Select(i => i.Name));

        browser.Open(browser.Items[0]);
        Assert.Equal(Path.Combine(root, "nueva"), browser.Path);
        Assert.Empty(browser.Items);
        browser.GoUp();
        Assert.Equal(root, browser.Path);
    }

    [Fact]
    public void AMissingFolderKeepsTheCurrentOneAndReportsTheError()
    {
        var root = TestHome.NewFolder();
        var browser = new LocalFileBrowser();
        browser.Load(root);
        // Loading a missing folder keeps the current Path and sets Error.
        browser.Load(Path.Combine(root, "no-existe"));
        Assert.Equal(root, browser.Path);
        Assert.False(string.IsNullOrEmpty(browser.Error));
    }
}
