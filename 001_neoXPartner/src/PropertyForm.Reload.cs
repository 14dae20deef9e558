namespace neoXPartner
{
    public partial class PropertyForm
    {
        /// <summary>
        /// プロパティのコントロールを読み込み直している間 true
        /// </summary>
        public bool isReloadControl = false;
    }
}
