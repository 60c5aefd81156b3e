/*
 * Values of GameManager.check_tutorial: 1 while the tutorial that follows the first one (the
 * kingdom, the library and hero skill up, started at wave 20) runs, 0 otherwise.
 */
public class CheckTutorial
{
    public const int AfterTutorial = 1;
}
