using System;
using System.IO;

using UnityEngine;
using Xunit;

// Each test runs the start with its own input lines, PlayerPrefs in a new file; the engine is static,
// so the tests stay in this one class and do not run in parallel.
public class DebtCounterTests
{
	public DebtCounterTests()
	{
		PlayerPrefs.FilePath = Path.GetTempFileName();
	}

	// the last screen printed
	static string Run(string lines)
	{
		StringWriter output = new StringWriter();
		Console.SetIn(new StringReader(lines));
		Console.SetOut(output);
		Application.HasQuit = false;
		Program.Main();
		string screens = output.ToString();
		return screens.Substring(screens.LastIndexOf("-- "));
	}

	[Fact]
	public void NewDebtIsSavedAndShownWithSumAndCurrency()
	{
		string screen = Run("new\nheader Rent\nsum 400\nsave\n");
		Assert.Contains("Debt0\n      Header: Rent\n      Sum: 400.00 €", screen);
	}
}
