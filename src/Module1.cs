internal partial class Module1 {
    /// <summary>
    /// Solves length/deepLength = tanh(2π·dp/length) for length by Newton's method and stops once a
    /// step changes length by less than 1e-6 of its new value.
    /// </summary>
    internal static double cal_hlen(double wt, double dp) {
        double length, error, kh, deepLength, nextLength, derivative, residual, result;
        double tolerance = 1e-06;
        error = 1d;
        // The starting guess is 9.8·wt²/2π; for wt = 10 it is about 156.0.
        deepLength = 9.8 * pow(wt, 2d) / 6.283185307179586;
        length = deepLength;
        while (error > tolerance) {
            kh = 6.283185307179586 * dp / length;
            residual = length / deepLength - tanh(kh);
            // The sech² of kh times kh/length is minus the derivative of tanh(kh) with respect to
            // length, so it is added.
            derivative = 1d / deepLength + kh / (length * pow(cosh(kh), 2d));
            nextLength = length - residual / derivative;
            error = residual / derivative;
            error = fabs(error / nextLength);
            length = nextLength;
        }
        result = length;
        return result;
    }
    internal static double cal_erf(double z) {
        double term, result, value, gauss, term5, term4, term3, term2, term1, coef5, coef4, coef3, coef2, coef1;
        double scale = 0.3275911;
        coef1 = 0.254829592;
        coef2 = -0.284496736;
        coef3 = 1.421413741;
        coef4 = -1.453152027;
        coef5 = 1.061405429;
        term = 1d / (1d + scale * z);
        term1 = term;
        term2 = pow(term, 2d);
        term3 = pow(term, 3d);
        term4 = pow(term, 4d);
        term5 = pow(term, 5d);
        gauss = exp(-z * z);
        // At z = 0, term is 1 and the coefficients sum to about 1, so the result is about 0.
        value = 1d - (coef1 * term1 + coef2 * term2 + coef3 * term3 + coef4 * term4 + coef5 * term5) * gauss;
        result = value;
        return result;
    }
}
