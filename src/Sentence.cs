/*
 * Pairs an optional sound with its subtitle text, and works out how long the text should stay on
 * screen when there is no sound to time it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using System;

namespace RolePlaying
{
    public struct Sentence
    {
        public SoundEffect Sound { get; private set; }
        public string Text { get; private set; }

        public TimeSpan displayTime()
        {
            // 30 ms per character, e.g. 40 characters give 1.2 s.
            int factor = Text.Length *30;
            return new TimeSpan(0, 0, 0, 0, factor);
        }

        public Sentence(SoundEffect s, string t)
        {
            Sound = s;
            Text = t;
        }

        public TimeSpan GetTextLength()
        {
            // Three seconds base plus a step by length: up to 20 characters adds 1 s, up to 50
            // adds 2 s, up to 85 adds 4 s and anything longer adds 5 s, so 60 characters give 7 s.
            TimeSpan dispTime = new TimeSpan(0, 0, 0, 3);

            if (Text.Length <= 20)
                dispTime += new TimeSpan(0, 0, 0, 1);
            else if (Text.Length <= 50)
                dispTime += new TimeSpan(0, 0, 0, 2);
            else if (Text.Length <= 85)
                dispTime += new TimeSpan(0, 0, 0, 4);
            else if (Text.Length > 85)
                dispTime += new TimeSpan(0, 0, 0, 5);

            return dispTime;
        }
    }
}
