// Values are board rows: neutral is the centre row 3; recruits/loyalists/allies 1/2/3 (AI row = value + 3); faction and enemy the locked end rows 0 and 6.
public enum StartingPosition
{
    faction = 0,
    recruits = 1,
    loyalists = 2,
    allies = 3,
    neutral = 3,
    enemy = 6
}
