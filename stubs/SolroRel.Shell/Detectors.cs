// Stand-in for the detectors' drivers (ISIDef, OurDete) and their shared reading types: they answer with readings they hold.
namespace SolroRel.Driver.Core.Interface
{
    public class IndexAndLifeTime
    {
        public int LifeTime { get; set; }
    }

    public class Intensity
    {
        public int ChannelA { get; set; }
        public int ChannelB { get; set; }
    }
}

namespace ISIDef
{
    using SolroRel.Driver.Core.Interface;

    public class ISIDef
    {
        private readonly IndexAndLifeTime _indexAndLifeTime = new IndexAndLifeTime();

        public double SampleEng { get; set; }
        public double ReferenceEng { get; set; }

        public IndexAndLifeTime ReadIndexAndLifeTime()
        {
            return _indexAndLifeTime;
        }
    }
}

namespace OurDete
{
    using SolroRel.Driver.Core.Interface;

    public class OurDete
    {
        private readonly IndexAndLifeTime _indexAndLifeTime = new IndexAndLifeTime();
        private readonly Intensity _intensity = new Intensity();

        public IndexAndLifeTime ReadIndexAndLifeTime()
        {
            return _indexAndLifeTime;
        }

        public Intensity ReadIntensity()
        {
            return _intensity;
        }
    }
}
