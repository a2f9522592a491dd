/*
 * Holds a region's Id and display Name.
 */
namespace BrareTra.RALNOTEC.BootstrapUI
{
    class Region
    {
        public string Id { get; set; }

        public string Name { get; set; }
    }
}
