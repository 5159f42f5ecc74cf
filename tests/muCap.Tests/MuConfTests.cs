/*
 * Tests MuConf.LoadFile by writing the given text to a temporary file, loading it over
 * MuConf.LabDefault and deleting the file even when loading throws. One test checks that the named
 * keys are parsed while keys left out keep their LabDefault values. The other checks that unknown
 * keys and malformed values raise ArgumentException.
 */
using System;
using System.Drawing;
using System.IO;
using CynoVik;
using Xunit;

namespace muCap.Tests
{
    public class MuConfTests
    {
        static MuConf load(string text)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, text);
            try
            {
                MuConf conf = MuConf.LabDefault;
                conf.LoadFile(file);
                return conf;
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void LoadFile_OverridesOnlyTheGivenKeys_AndExpandsWildcards()
        {
            // A single number for a colour fills all three channels. %nn% takes MultiRecNumber
            // padded to two digits, so 3 gives 03, and %pc% becomes the machine name.
            MuConf conf = load("MultiRecord;True\nMultiRecNumber;3\nScreenPixelPos;(30,40)\nPxTriggerRunColor;200\nTicksFilePath;t_%nn%_%pc%.csv\n");
            Assert.True(conf.MultiRecord);
            Assert.Equal(new Point(30, 40), conf.ScreenPixelPos);
            Assert.Equal(ColorBGR.From(200, 200, 200), conf.PxTriggerRunColor);
            Assert.Equal("t_03_" + Environment.MachineName + ".csv", conf.TicksFilePath);
            Assert.Equal(ColorBGR.From(243, 243, 243), conf.PxTriggerPauseColor);
            Assert.True(conf.CaptureCamera);
        }

        [Theory]
        [InlineData("NoSuchKey;1")]
        [InlineData("AllowQuit;maybe")]
        [InlineData("ScreenPixelPos;1,2,3")]
        [InlineData("PxTriggerEndColor;1,2")]
        public void LoadFile_RejectsUnknownKeysAndBadValues(string line)
        {
            // The four lines fail as an unknown key, a non-boolean flag, a point with three parts
            // and a colour with two parts.
            Assert.Throws<ArgumentException>(() => load(line));
        }
    }
}
