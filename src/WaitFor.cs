/*
 * Waits the given number of frames by yielding null once per frame; zero or a negative count
 * finishes at once.
 */
using System.Collections;


public static class WaitFor {

    public static IEnumerator Frames( int frameCount ) {
        while( frameCount > 0 ) {
            frameCount--;
            yield return null;
        }
    }
}
