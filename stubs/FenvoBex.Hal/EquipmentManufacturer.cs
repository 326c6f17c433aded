// Stand-in for the device layer FenvoBex.Hal's EquipmentManufacturer (the maker's library is not available): the members the code names.

namespace FenvoBex.TruNav
{
    public enum EquipmentManufacturer
    {
        Acti,
        ArecontVision,
        Axis,
        Baxall,
        Bosch,
        Dynacolor,
        Everfocus,
        Ge,
        Hikvision,
        Ifs,
        Infinova,
        Interlogix,
        IqInvision,
        Jvc,
        Lenel,
        Lorreria,
        Lumenera,
        Mobotix,
        Onvif,
        Panasonic,
        Planet,
        Psia,
        Samsung,
        Sony,
        Toshiba,
        Unknown,
        Vivotek,
    }
}
