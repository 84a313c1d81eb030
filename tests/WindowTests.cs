using System;
using System.IO;
using Labs.ACW;
using Labs.Lab3;
using Xunit;
using static Labs.Tests.WindowDriver;

namespace Labs.Tests
{
    public class WindowTests
    {
        // Both windows start with the same view, which shows these lit points of the sphere and the
        // cylinder. The sphere's row 230 lies above the cube's path, and the pyramid, which orbits
        // round the camera, never rises above the horizon.
        const int SphereX = 458, SphereY = 230, CylinderX = 475, CylinderY = 361;
        // ACW's overview, where the pyramid and the cube pass clear of these points.
        const int OverviewSphereX = 473, OverviewSphereY = 138;

        class DrivenLab3 : Lab3Window
        {
            public WindowDriver Driver()
            {
                return new WindowDriver(this, OnLoad, OnResize, OnKeyPress, OnRenderFrame, OnUnload);
            }
        }

        class DrivenACW : ACWWindow
        {
            public WindowDriver Driver()
            {
                return new WindowDriver(this, OnLoad, OnResize, OnKeyPress, OnRenderFrame, OnUnload);
            }
        }

        static WindowDriver Open(string window)
        {
            return window == "Lab3" ? new DrivenLab3().Driver() : new DrivenACW().Driver();
        }

        [Fact]
        public void MainWithoutAWindowNamePrintsTheNames()
        {
            TextWriter error = Console.Error;
            StringWriter output = new StringWriter();
            Console.SetError(output);
            try
            {
                Assert.Equal(1, Program.Main(new string[0]));
            }
            finally
            {
                Console.SetError(error);
            }
            Assert.Contains("Lab3|ACW", output.ToString());
        }

        [Fact]
        public void Lab3DrawsItsScene()
        {
            using (WindowDriver lab3 = Open("Lab3"))
            {
                Assert.True(lab3.Is(10, 10, (r, g, b) => r == 255 && g == 255 && b == 255));
                Assert.True(lab3.Is(CylinderX, CylinderY, Emerald));
                Assert.True(lab3.Is(SphereX, SphereY, Ruby));
                Assert.True(lab3.Is(675, 483, Gold));
            }
        }

        [Fact]
        public void ACWDrawsItsScene()
        {
            using (WindowDriver acw = Open("ACW"))
            {
                Assert.True(acw.Is(10, 10, (r, g, b) => r == 0 && g == 0 && b == 0));
                Assert.True(acw.Is(SphereX, SphereY, Ruby));
                // From the start view the pyramid may pass in front of the floor and the
                // cylinder; the overview sees them clear of its path.
                acw.Press('l', 1);
                Assert.True(acw.Is(475, 213, Emerald));
                Assert.True(acw.Is(307, 211, Gold));
            }
        }

        [Fact]
        public void Lab3CameraKeysMoveTheView()
        {
            using (WindowDriver lab3 = Open("Lab3"))
            {
                int start = lab3.Column(CylinderY, Emerald);
                lab3.Press('a', 20);
                int moved = lab3.Column(CylinderY, Emerald);
                Assert.True(moved > start + 40, start + " -> " + moved);
                lab3.Press('q', 20);
                Assert.True(Math.Abs(lab3.Column(CylinderY, Emerald) - moved) > 40);
            }
        }

        [Fact]
        public void Lab3GroundCarriesTheCylinderAndTheSphereSpinsInPlace()
        {
            using (WindowDriver lab3 = Open("Lab3"))
            {
                int start = lab3.Column(CylinderY, Emerald);
                int sphereStart = lab3.Column(SphereY, Ruby);
                lab3.Press('z', 20);
                int turned = lab3.Column(CylinderY, Emerald) - start;
                Assert.True(Math.Abs(turned) > 40);
                int sphere = lab3.Column(SphereY, Ruby);
                // The sphere goes round with the cylinder and stays above it.
                Assert.True(Math.Abs(sphere - sphereStart - turned) < 10, turned + " " + (sphere - sphereStart));
                lab3.Press('b', 3);
                Assert.Equal(sphere, lab3.Column(SphereY, Ruby));
            }
        }

        [Fact]
        public void ACWOverviewIgnoresTheMovementKeysThatMoveTheFirstPersonView()
        {
            using (WindowDriver acw = Open("ACW"))
            {
                int start = acw.Column(SphereY, Ruby);
                acw.Press('l', 1);
                Assert.False(acw.Is(SphereX, SphereY, Ruby));
                int overview = acw.Column(OverviewSphereY, Ruby);
                Assert.True(Math.Abs(overview - OverviewSphereX) < 5, overview.ToString());
                foreach (char key in "wsadqe")
                {
                    acw.Press(key, 20);
                    Assert.Equal(overview, acw.Column(OverviewSphereY, Ruby));
                }
                acw.Press('l', 1);
                Assert.Equal(start, acw.Column(SphereY, Ruby));
                acw.Press('a', 20);
                Assert.True(acw.Column(SphereY, Ruby) > start + 40);
            }
        }

        [Fact]
        public void ACWCylinderAndFloorSwingTheSphere()
        {
            using (WindowDriver acw = Open("ACW"))
            {
                int start = acw.Column(SphereY, Ruby);
                acw.Press('c', 20);
                int swung = acw.Column(SphereY, Ruby);
                Assert.True(Math.Abs(swung - start) > 40);
                acw.Press('z', 20);
                Assert.True(Math.Abs(acw.Column(SphereY, Ruby) - swung) > 40);
            }
        }

        [Theory]
        [InlineData("Lab3")]
        [InlineData("ACW")]
        public void ResizeFollowsTheWindow(string window)
        {
            using (WindowDriver driver = Open(window))
            {
                // Half the width halves the aspect ratio, which doubles the sphere's offset from
                // the centre on a viewport that is itself half as wide.
                driver.Resize(400, 600);
                Assert.True(driver.Is(200 + (SphereX - 400), SphereY, Ruby));
            }
        }
    }
}
