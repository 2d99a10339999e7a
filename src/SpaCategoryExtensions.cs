/// <summary>
/// Paint layer, mask texture and tool tray ("plant") of each spa step. Cleanser and Mask paint the
/// single canvas of the detail kit (layer 0); pimple depth, pimple colour, eye pouches and the
/// spots to conceal each have their own layer of the head's main paint kit, so finishing one step
/// resets only its own layer.
/// </summary>
public static class SpaCategoryExtensions
{
    public static int GetPaintLayer(this SpaCategory category)
    {
        switch (category)
        {
            case SpaCategory.PimpleSwab:
                return 1;
            case SpaCategory.Pouch:
                return 2;
            case SpaCategory.Concealer:
                return 3;
        }
        return 0;
    }

    public static string GetMaskName(this SpaCategory category)
    {
        return string.Format("Spa/spa_{0}_mask", category.ToString().ToLower());
    }

    public static string GetPlantName(this SpaCategory category)
    {
        return string.Format("Spa/Plant/spa_plant_{0}", category.ToString().ToLower());
    }
}
