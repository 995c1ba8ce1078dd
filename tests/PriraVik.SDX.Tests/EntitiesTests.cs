/*
 * The tests pin down how the entity classes behave: how a maintenance window's recurrence sets its
 * days, how a proxy address is normalized, what survives a data contract round trip and what each
 * ToString gives.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;
using PriraVik.SD.Entities;
using Xunit;

public class EntitiesTests
{
    [Fact]
    public void MaintWindow_NewIsDailyWithEveryDayOff_DailyTurnsDaysOn_SpecifiedDaysLeavesThem()
    {
        var window = new MaintWindow();
        Assert.Equal(RecurrenceType.Daily, window.Recurrence);
        Assert.False(window.Monday || window.Tuesday || window.Wednesday || window.Thursday || window.Friday || window.Saturday || window.Sunday);

        // Setting Daily again, though it is already the value, turns all seven days on.
        window.Recurrence = RecurrenceType.Daily;
        Assert.True(window.Monday && window.Tuesday && window.Wednesday && window.Thursday && window.Friday && window.Saturday && window.Sunday);

        window.Tuesday = false;
        // Switching to SpecifiedDays leaves the days as they were.
        window.Recurrence = RecurrenceType.SpecifiedDays;
        Assert.True(window.Monday);
        Assert.False(window.Tuesday);
    }

    [Fact]
    public void ConnectionInformation_ProxyAddressDropsColons()
    {
        // Every colon is dropped: fe80::1 becomes fe801.
        Assert.Equal("fe801", new ConnectionInformation { ProxyAddress = "fe80::1" }.ProxyAddress);
    }

    [Fact]
    public void DataContractRoundTrip_KeepsSavedDaysAndAMissingProxy()
    {
        // After the round trip Recurrence is Daily yet only Tuesday is on, so deserializing does
        // not turn the days on the way setting Daily does.
        var window = RoundTrip(new MaintWindow { Tuesday = true });
        Assert.Equal(RecurrenceType.Daily, window.Recurrence);
        Assert.Equal(new[] { false, true, false, false, false, false, false },
            new[] { window.Monday, window.Tuesday, window.Wednesday, window.Thursday, window.Friday, window.Saturday, window.Sunday });

        Assert.Null(RoundTrip(new ConnectionInformation()).ProxyAddress);
    }

    private static T RoundTrip<T>(T value)
    {
        var serializer = new DataContractSerializer(typeof(T));
        using (var stream = new MemoryStream())
        {
            serializer.WriteObject(stream, value);
            // The stream is rewound so that reading starts at the written XML.
            stream.Position = 0;
            return (T)serializer.ReadObject(stream);
        }
    }

    [Fact]
    public void ToString_WindowChannelAndSchedule()
    {
        Assert.Equal("Download_2", new MaintWindow { WindowOrder = 2 }.ToString());
        Assert.Equal("Installation_0", new MaintWindow { TheWindowType = WindowType.Installation }.ToString());
        Assert.Equal("PKG-7", new ChannelListing { PACKAGE_ID = "PKG-7" }.ToString());

        // Time formats follow the thread's culture, so the test fixes it to invariant and restores
        // it in finally for any later test on this thread.
        var culture = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        try
        {
            // Only the times of day show, even though the end falls on the next day.
            Assert.Equal("21:00-23:30", new Schedule { StartTime = new DateTime(2026, 1, 1, 21, 0, 0), EndTime = new DateTime(2026, 1, 2, 23, 30, 0) }.ToString());
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }
}
